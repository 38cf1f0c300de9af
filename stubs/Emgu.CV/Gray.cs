// Stand-in for Emgu CV's Gray colour type (Emgu CV is served by no package registry): only the
// type argument of Image<Gray, byte>.
namespace Emgu.CV.Structure
{
    public struct Gray
    {
    }
}
