using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Project data.</summary>
    public class ProjectDal
    {
        private readonly Token token;

        public ProjectDal(Token token)
        {
            this.token = token;
        }


    }
}
