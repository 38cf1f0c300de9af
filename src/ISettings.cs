namespace Scan.UI
{
    /// <summary>Grid settings of an area dialog, read by FormDesigner.CreateItem.</summary>
    public interface ISettings
    {
        /// <summary>Options of a question lie side by side (else one above the other).</summary>
        bool IsHorizontal { get; }
        /// <summary>Options per question.</summary>
        int Length { get; }
        /// <summary>Questions per block.</summary>
        int Offset { get; }
        /// <summary>First question number (inclusive).</summary>
        int StartIndex { get; }
        /// <summary>Last question number (inclusive).</summary>
        int EndIndex { get; }
        /// <summary>Single choice (else multiple).</summary>
        bool IsSingle { get; }
    }
}
