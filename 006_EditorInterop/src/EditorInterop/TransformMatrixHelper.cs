namespace EditorInterop
{
    /// <summary>
    /// Reads the native 4x4 transform, stored as 16 doubles, four to each first index.
    /// </summary>
    internal static class TransformMatrixHelper
    {
        public static unsafe double* GetElement(CSMediaLib.TransformMatrix* matrix, uint first, uint second)
        {
            return (double*)matrix + first * 4 + second;
        }
    }
}
