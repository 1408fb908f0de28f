/*
 * Exposes the MobileEditorMouse project setting, read on first access and cached in a static
 * field.
 */
using UnityEngine;
public class AndroidArguments_Dev
{
	static MobileEditorMouse _mobileEditorMouse;
	static public MobileEditorMouse MobileEditorMouse{get{
			if (_mobileEditorMouse==default(MobileEditorMouse)) {
				string mobileMouse = ProjSettingReader.Instance.getValue<string> ("AndroidArguments_Dev", "MobileEditorMouse", "Off");
				// Strings other than Off or On leave the field at its default, so the lookup
				// repeats next read.
				if (mobileMouse == "Off") {  					_mobileEditorMouse = MobileEditorMouse.Off;
				} else if (mobileMouse == "On") {
					_mobileEditorMouse = MobileEditorMouse.On;
				}
			}
			return _mobileEditorMouse;
		}
	}
}
