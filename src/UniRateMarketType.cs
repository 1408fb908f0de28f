/// <summary>
/// Names two market kinds; GooglePlay is zero and therefore the default value.
/// </summary>
public enum UniRateMarketType {
    
    GooglePlay,
    AmazonAppstore
}
