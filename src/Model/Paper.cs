using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Scan.Model
{
    /// <summary>
    /// Answer-sheet template layout: its pages keyed by page name ("A1", "A2"...), the first
    /// letter of a name being the group code. Stored as JSON in Template.Context.
    /// </summary>
    public class Paper
    {
        public Dictionary<string, Page> Pages { get; set; } = new Dictionary<string, Page>();

        /// <summary>Pages per sheet.</summary>
        [JsonIgnore]
        public int Length => Pages.Count;

        /// <summary>Sheets per batch read from a folder.</summary>
        public int Count { get; set; } = 1;

        public Dictionary<int, Question> AllObjectiveQuestion(string groupCode)
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, Question> AllSubjectQuestion(string groupCode)
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, Question> AllChooseQuestion(string groupCode)
        {
            throw new NotImplementedException();
        }

        public Paper Clone()
        {
            throw new NotImplementedException();
        }

        public void Visible()
        {
            throw new NotImplementedException();
        }
    }
}
