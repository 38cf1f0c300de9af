using System;
using System.Collections.Generic;
using System.Data;
using Scan.Model;

namespace Scan.DataAccess
{
    /// <summary>Exchange with the exam server (stood in for by the scan_server database).</summary>
    public class ServerDal
    {
        private readonly Token token;

        public ServerDal(Token token)
        {
            this.token = token;
        }

        public int SaveAnswer()
        {
            throw new NotImplementedException();
        }

        public void GetScanInfo(int errorFlag, bool downloadImg)
        {
            throw new NotImplementedException();
        }

        public void LoadError()
        {
            throw new NotImplementedException();
        }

        public DataTable GetError2()
        {
            throw new NotImplementedException();
        }

        public void LoadErrorData(DataRow row, string templatePath)
        {
            throw new NotImplementedException();
        }

        public void LoadStudent(string clientVersion)
        {
            throw new NotImplementedException();
        }
    }
}
