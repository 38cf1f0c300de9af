using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Entered (scanned and recognised) sheets of the token's subject, in the local database.</summary>
    public class EnterDal
    {
        private readonly Token token;

        public EnterDal(Token token)
        {
            this.token = token;
        }

        public void InitTable(Paper paper)
        {
            throw new NotImplementedException();
        }

        public bool CheckTableByPaper(Paper paper, int subjectId)
        {
            throw new NotImplementedException();
        }

        public void Enter(Paper paper, Parameter parameter, string[] files, string saveFilePath, int id)
        {
            throw new NotImplementedException();
        }

        public void EnterError(string files)
        {
            throw new NotImplementedException();
        }

        public void EnterEndFix()
        {
            throw new NotImplementedException();
        }

        public void EnterResave(int id, Result result, string filePath, string paths)
        {
            throw new NotImplementedException();
        }

        public void Delete(string where)
        {
            throw new NotImplementedException();
        }

        public void DeleteSelected(string ids)
        {
            throw new NotImplementedException();
        }

        public void DeleteRepeated()
        {
            throw new NotImplementedException();
        }

        public DataTable GetNormal(int pageIndex, int pageSize, out int totalCount, string where)
        {
            throw new NotImplementedException();
        }

        public DataTable GetError(int pageIndex, int pageSize, out int totalCount, string where)
        {
            throw new NotImplementedException();
        }

        public DataTable GetErrorExport()
        {
            throw new NotImplementedException();
        }

        public List<string> GetCurrentFileString()
        {
            throw new NotImplementedException();
        }

        public DataTable GetAnswer()
        {
            throw new NotImplementedException();
        }

        public bool SaveAnswer(Result result, string path)
        {
            throw new NotImplementedException();
        }

        public string SearchStudentName(string examCode)
        {
            throw new NotImplementedException();
        }

        public DataTable GetRepeats(string id, string examCode)
        {
            throw new NotImplementedException();
        }

        public DataTable GetDataNext(int id, int type)
        {
            throw new NotImplementedException();
        }

        public DataTable GetNormalExport(int subjectId)
        {
            throw new NotImplementedException();
        }

        public bool IsEnter(int subjectId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetLoss()
        {
            throw new NotImplementedException();
        }
    }
}
