using EldaTor;

/// <summary>
/// The background of the current proc, with its music from DefMusic.
/// </summary>
public class BackgroundMgr
{
	public eProcID showProcID = eProcID.None;

	public void ShowByProcID()
	{
		showProcID = MainBaseBehaviour.procMgr.curProcID;
		if (DefMusic.MusicOnProc.ContainsKey(showProcID))
			AudioMgr.Instance.PlayMusic(DefMusic.MusicOnProc[showProcID], true);
	}
}
