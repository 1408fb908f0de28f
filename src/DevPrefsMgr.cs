/*
 * Reads the development game server and the login account from PlayerPrefs under fixed keys,
 * returning an empty string when unset; only the account has a setter.
 */
using UnityEngine;

using static UjAb;


public class DevPrefsMgr
{
    public DevPrefsMgr(){
    
    }
    
    private static string st_game_server = "_dev/gsrv";
    private static string st_login_user = "_dev/user";
    
    public static string GetGsrv()
    {
        return PlayerPrefs.GetString(st_game_server, string.Empty);
    }
    
    public static string GetAccount()
    {
        return PlayerPrefs.GetString(st_login_user, string.Empty);
    }
    
    public static void SetAccount(string user)
    {
        PlayerPrefs.SetString(st_login_user, user);
    }
    
}
