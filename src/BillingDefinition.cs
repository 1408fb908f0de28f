/// <summary>
/// Holds integer codes for three platforms and four protocols as constants, numbered from 1 within
/// each group; instances carry no state.
/// </summary>
internal class BillingDefinition
{
    public const int PLATFORM_ANDROID = 1;
    public const int PLATFORM_IOS = 2;
    public const int PLATFORM_UJ = 3;
    public const int PROTOCOL_PURCHASE = 1;
    public const int PROTOCOL_VERIFY_GOOGLE_PURCHASE = 2;
    public const int PROTOCOL_UPDATE_PURCHASE = 3;
    public const int PROTOCOL_VERIFY_IOS_PURCHASE = 4;
    public BillingDefinition()
    {

    }
}
