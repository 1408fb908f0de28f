// Stand-in of Prime31's Google in-app billing purchase record; no billing service is here.
public class GooglePurchase
{
}
