namespace ZenvaLix.Settings {
  /// <summary>
  ///  Standard settings for the basket
  /// </summary>
  public class BasketSettings {
    /// <summary>
    /// Basket lifetime in days.
    /// </summary>
    public int BasketLifeTimeDays { get; set; }
    public bool EnableSlidingWindowLifeTime { get; set; }
  }
}
