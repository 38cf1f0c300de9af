using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Student data.</summary>
    public class StudentDal
    {
        private readonly Token token;

        public StudentDal(Token token)
        {
            this.token = token;
        }

        public DataTable GetStudents(string keyword)
        {
            throw new NotImplementedException();
        }


    }
}
