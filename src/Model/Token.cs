using System.Collections.Generic;

namespace Scan.Model
{
    /// <summary>
    /// The signed-in session: user, project and subject chosen at login, and the exam codes of
    /// the project's students (exam code -> name) from the local student table.
    /// </summary>
    public class Token
    {
        public string Name { get; set; }
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public int SubjectId { get; set; }
        public string SubjectName { get; set; }
        public Dictionary<string, string> Students { get; set; } = new Dictionary<string, string>();
    }
}
