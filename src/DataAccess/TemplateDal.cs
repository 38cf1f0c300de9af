using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Template storage of the token's subject (local database).</summary>
    public class TemplateDal
    {
        private readonly Token token;

        public TemplateDal(Token token)
        {
            this.token = token;
        }

        public Template GetModel()
        {
            throw new NotImplementedException();
        }

        public Parameter GetTemplateParameter()
        {
            throw new NotImplementedException();
        }

        public DataTable SubjectInfoWithDefault()
        {
            throw new NotImplementedException();
        }

        public void SaveImg(int pageIndex, string base64)
        {
            throw new NotImplementedException();
        }

        public void UpdateContext(string context, Parameter parameter, int objectiveCount, int subjectiveCount)
        {
            throw new NotImplementedException();
        }

        public DataTable GetTemplate(int subjectId)
        {
            throw new NotImplementedException();
        }

        public int UpdateTemplate(int subjectId, DataTable data)
        {
            throw new NotImplementedException();
        }
    }
}
