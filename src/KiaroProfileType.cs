namespace PribeLio
{
    // The profile slots of a Kiaro media type that
    // LookupCurrentKiaroProfile can look up
    //
    public enum KiaroProfileType
    {
        Best,
        Fast,
        Econ,
        BestPlus,
        FastPlus,
        EconPlus
    }
}
