/*
 * Returns the current template by passing the same token to a new TemplateDal on each call.
 */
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

        /// <summary>
        /// 当前科目的模板记录，没有时为空模板
        /// </summary>
        public Template CurrentTemplate()
        {
            return new TemplateDal(token).GetModel();
        }
    }
}
