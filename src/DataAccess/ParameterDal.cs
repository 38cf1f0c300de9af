using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>The client's settings.</summary>
    public class ParameterDal
    {
        private readonly Token token;

        public ParameterDal(Token token)
        {
            this.token = token;
        }

        public Parameter GetParameter()
        {
            throw new NotImplementedException();
        }
    }
}
