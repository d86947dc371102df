namespace VALSAFEN.Client.Core.Domain
{
    /// <summary>
    /// How the account's files are encrypted: with a key the service keeps (Regular), a key made
    /// from the password (UltraSafe), or the user's own passphrase, which only the computer knows
    /// (UltraSafeMAX).
    /// </summary>
    public enum SecurityType
    {
        Regular,
        UltraSafe,
        UltraSafeMAX,
    }
}
