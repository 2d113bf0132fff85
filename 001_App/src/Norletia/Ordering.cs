namespace Norletia
{
    /// <summary>
    /// NOTEXIST comes last, after the two results for an item that exists.
    /// </summary>
    enum ResolveResult { EXIST_VALID, EXIST_INVALID, NOTEXIST,   }
}
