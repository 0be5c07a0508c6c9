namespace TorveTia.ValraDex.Development
{
    /// <summary>
    /// The directive of a RetroguardLine. Unknown comes first, so it is the default.
    /// </summary>
    public enum RetroguardLineTypes
    {
        Unknown,
        PackageMap,
        ClassMap,
        MethodMap,
        FieldMap
    }
}
