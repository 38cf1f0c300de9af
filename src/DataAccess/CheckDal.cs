using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Template lookup.</summary>
    public class CheckDal
    {
        private readonly Token token;

        public CheckDal(Token token)
        {
            this.token = token;
        }

        public Template CurrentTemplate()
        {
            throw new NotImplementedException();
        }
    }
}
