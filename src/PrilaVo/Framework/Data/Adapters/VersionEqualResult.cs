namespace PrilaVo.Framework.Data.Adapters
{
    /// <summary>
    /// Order of two dotted versions, the first against the second.
    /// </summary>
    public enum VersionEqualResult
    {
        Less,
        Equal,
        More
    }
}
