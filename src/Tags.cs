/// <summary>
/// Tag name constants; CraneScene gives each cargo's MultiTag the CraneLoadable tag.
/// </summary>
public static class Tags
{
    public const string Player = "Player";
    public const string CraneLoadable = "CraneLoadable";
}
