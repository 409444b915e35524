/// <summary>
/// Symbol kinds a reel card can show; None is the default value.
/// </summary>
public enum CardType
{
    None, Scroll, 
    FreeSpin, 
    Bonus, 
    Jackpot, 
    Wild, 
    Type_A, 
    Type_K, 
    Type_Q, 
    Type_J, 
    Type_10, 
    Type_One, 
    Type_Two, 
    Type_Three, 
    Type_Four, 
    Type_Five
}
