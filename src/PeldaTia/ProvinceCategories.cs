namespace PeldaTia
{
    /// <summary>
    /// Kind of province.
    /// </summary>
    public enum ProvinceCategories
    {
        Regular
    }
}
