/*
 * Gives AppCustomUrl the app's URL schemes, read as a comma-separated list from the project
 * settings under AppCustomUrl and SchemeList.
 */
using System.Collections.Generic;

namespace EldaTor {
public class GameAppCustomUrl : AppCustomUrl {
    protected override List<string> GetAppSchemeList() {
        // Split keeps any spaces around the commas as part of each scheme.
        return new List<string>(ProjSettingReader.Instance.getValue<string>("AppCustomUrl", "SchemeList", string.Empty).Split(','));
    }
} // GameAppCustomUrl
} // namespace EldaTor
