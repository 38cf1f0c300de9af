namespace Scan.UI
{
    /// <summary>Grid settings of an area dialog, read by FormDesigner.CreateItem.</summary>
    public interface ISettings
    {
        bool IsHorizontal { get; }
        /// <summary>Options per question.</summary>
        int Length { get; }
        /// <summary>Questions per block.</summary>
        int Offset { get; }
        int StartIndex { get; }
        int EndIndex { get; }
        bool IsSingle { get; }
    }
}
