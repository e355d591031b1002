/// <summary>
/// What a rewarded ad pays for: 20 diamonds, or going on with the round from the rewind point.
/// </summary>
public enum AdType {
    Diamonds,
    Rewind
}
