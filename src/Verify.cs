// FormRepeatViewer imports Scan.Verify; nothing in it is used.
namespace Scan.Verify
{
}
