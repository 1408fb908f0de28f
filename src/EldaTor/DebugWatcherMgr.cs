/*
 * Runs a fixed set of throttled diagnostic samplers from one static tick: frame rate, managed
 * memory, counts of live Unity objects, application and camera info, GUI root transforms and the
 * asset cache. init builds two lists once, and addWatcher routes each watcher by
 * IsJustShowInConsole. Watchers returning false update on every tick; the rest update only while
 * the debug console shows WatchVars. Each watcher limits itself by time or frame count and writes
 * its results into labelled WatchType fields, while frame rate is exposed as a formatted string
 * through fps. init must run before addWatcher or tick, because both use the lists it creates.
 */
namespace EldaTor
{
	using UnityEngine;

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	public class DebugWatcherMgr {

		/// <summary>
		/// IsJustShowInConsole is read only once, inside addWatcher, so the list a watcher lands in
		/// is fixed when it is added; the default true means update runs only in WatchVars mode.
		/// </summary>
		public abstract class WatcherBase {
			public abstract void update ();

			public virtual bool IsJustShowInConsole() {
				return true;
			}
		}
		/// <summary>
		/// Averages the instantaneous rate 1/delta over the frames of a window lasting about one
		/// second, e.g. deltas of 0.02, 0.02 and 0.04 give 50+50+25 = 125, divided by 3 frames,
		/// which is 41.7.
		/// </summary>
		private class WatchFramesPerSecond : WatcherBase {
			float _lastSample = 0;
			float _updateInterval = 1.0F;//per seconds
			float _fps = 15f;
			float _timeleft = 0;
			int _frames = 0;
			/// <summary>
			/// Static so the outer fps property can read it without an instance; it stays null
			/// until the first window closes, and because _timeleft starts at 0 that happens on the
			/// first update, using the single delta measured from startup.
			/// </summary>
			static string st_fps;
			float _accum = 0;
			
			public static string fps{
				get{return st_fps;}
			}

			public override void update ()
			{
				_frames ++;
				float timeNow = Time.realtimeSinceStartup;
				float delta = (timeNow - _lastSample);
				_lastSample = timeNow;
				
				_timeleft -= delta;
				
				_accum += 1/delta;
				if( _timeleft <= 0.0 )
				{//available to update _fps
					// This is the mean of the per-frame rates, not frames divided by elapsed time;
					// the "00.0" format pads and rounds, so 7.5 shows as "07.5".
					_fps = _accum / _frames;
					st_fps = string.Format("{0:00.0}", _fps);
					// The window closes only once the summed deltas reach the interval, so it can
					// run past one second by up to one frame.
					_timeleft = _updateInterval;
					_accum = 0.0f;
					_frames = 0;
				}
			}
			/// <summary>
			/// False places this watcher in the always-updated list, so fps stays current even when
			/// the console is not showing watch vars.
			/// </summary>
			public override bool IsJustShowInConsole ()
			{
				return false;
			}
		}
		private class WatchMemAlloc : WatcherBase {
			float lastTime_ = 0;
			int lastCollectNum_ = 0;
			int allocRate_ = 0;
			int lastAllocMemory_ = 0;
			int allocMem_ = 0;
			int peakAlloc_ = 0;
			WatchType<uint> watchUsedHeapSize_ = new WatchType<uint> ("7.Profiler usedHeapSize", 0);
			WatchType<int> watchAllocated_ = new WatchType<int> ("7.MemAlloc.Currently allocated(KB)", 0);
			WatchType<int> watchPeak_ = new WatchType<int> ("7.MemAlloc.Peak allocated(KB)", 0);
			WatchType<int> watchLastAllocationRate_ = new WatchType<int> ("7.MemAlloc.Allocation rate(KB)", 0);
			WatchType<int> watchLastCollect_ = new WatchType<int> ("7.MemAlloc.Last collect", 0);
			
			public override void update ()
			{
				if (Time.time - lastTime_ > 3)//every 3 seconds
				{
					lastTime_ = Time.time;
					// Cumulative count of generation-0 collections since startup, not the count
					// since the last sample.
					lastCollectNum_ = GC.CollectionCount (0);
					allocMem_ = (int)GC.GetTotalMemory (false);
					// The peak only grows; values are kept in bytes and shown in KB by integer
					// division, e.g. 1,500,000 bytes becomes 1464.
					peakAlloc_ = (allocMem_ > peakAlloc_) ? allocMem_ : peakAlloc_;
					int diffAlloc = allocMem_ - lastAllocMemory_;
					lastAllocMemory_ = allocMem_;
					// A negative difference means the managed heap shrank between samples, for
					// example after a collection, so the previous rate is kept. The rate is
					// therefore bytes gained over the roughly 3-second gap, not per second.
					if (diffAlloc >= 0)
					{
						allocRate_ = diffAlloc;
					}
					watchAllocated_.Value = allocMem_ / 1024;
					watchPeak_.Value = peakAlloc_ / 1024;
					watchLastAllocationRate_.Value = allocRate_ / 1024;
					watchLastCollect_.Value = lastCollectNum_;
					watchUsedHeapSize_.Value = UnityEngine.Profiler.usedHeapSize;
				}

			}
		}

		/// <summary>
		/// Every 10 seconds it counts every loaded object of each type with
		/// Resources.FindObjectsOfTypeAll. The All count covers every UnityEngine.Object, so it is
		/// at least as large as each other count.
		/// </summary>
		private class WatchDetectLeaks : WatcherBase 
		{
			float lastTime_ = 0;
			WatchType<int> watchDetectLeakAll_ = new WatchType<int> ("6.DetectLeaks.All", 0);
			WatchType<int> watchDetectLeakTexture_ = new WatchType<int> ("6.DetectLeaks.Texture", 0);
			WatchType<int> watchDetectLeakMeshe_ = new WatchType<int> ("6.DetectLeaks.Mesh", 0);
			WatchType<int> watchDetectLeakMaterial_ = new WatchType<int> ("6.DetectLeaks.Material", 0);
			WatchType<int> watchDetectLeakGameObject_ = new WatchType<int> ("6.DetectLeaks.GameObject", 0);
			WatchType<int> watchDetectLeakComponent_ = new WatchType<int> ("6.DetectLeaks.Component", 0);
			WatchType<int> watchDetectLeakAudioClip_ = new WatchType<int> ("6.DetectLeaks.AudioClip", 0);

			public override void update ()
			{
				if (Time.time - lastTime_ > 10)//every 10 seconds
				{
					lastTime_ = Time.time;
					// Count the number of resource assets
					watchDetectLeakAll_.Value = Resources.FindObjectsOfTypeAll (typeof(UnityEngine.Object)).Length;
					watchDetectLeakTexture_.Value = Resources.FindObjectsOfTypeAll (typeof(Texture)).Length;
					watchDetectLeakMeshe_.Value = Resources.FindObjectsOfTypeAll (typeof(Mesh)).Length;
					watchDetectLeakMaterial_.Value = Resources.FindObjectsOfTypeAll (typeof(Material)).Length;
					watchDetectLeakGameObject_.Value = Resources.FindObjectsOfTypeAll (typeof(GameObject)).Length;
					watchDetectLeakComponent_.Value = Resources.FindObjectsOfTypeAll (typeof(Component)).Length;
					watchDetectLeakAudioClip_.Value = Resources.FindObjectsOfTypeAll (typeof(AudioClip)).Length;
				}
				
			}
		}
		 
		private class WatchApplicationStats : WatcherBase 
		{
			float lastFrameCount_ = 0;
			WatchType<string> watchBuildConfig_ = new WatchType<string> ("1.Build Conf", "");
			WatchType<string> watchRenderPath_ = new WatchType<string> ("1.Render Path", "");
			WatchType<string> watchProcID_ = new WatchType<string> ("1.eProcID", "");
			WatchType<string> watchCameraName_ = new WatchType<string> ("1.Camera Name", "");
			public override void update ()
			{
				// lastFrameCount_ starts at 0, so the first refresh happens once frameCount
				// reaches 30.
				if( Time.frameCount - lastFrameCount_ >= 30 ) {//update every 30 frames
					lastFrameCount_ = Time.frameCount;
					watchBuildConfig_.Value = (gDefines.GameMode == gDefines.eGameMode.Develop) ? "Develop" : "Game";
					watchProcID_.Value = MainBaseBehaviour.procMgr.getCurProcID().ToString();
					// Camera.main can be null when no camera is tagged main, so both fields fall
					// back to a placeholder.
					if( Camera.main != null ) {
						watchCameraName_.Value = Camera.main.name;
						watchRenderPath_.Value = Camera.main.actualRenderingPath.ToString();
					} else {
						watchCameraName_.Value = "UnKnown!";
						watchRenderPath_.Value = "UnKnown!";
					}
				}
			}
		}

		/// <summary>
		/// GameObject.Find returns null for a missing path, so the constructor throws if either
		/// object is absent. That exception leaves init after its flag is already set, so
		/// WatchCaching is never added and init will not try again.
		/// </summary>
		private class WatchUIRoot : WatcherBase {
			Transform _guiRoot;
			Camera _camera;
			/// <summary>
			/// Holds the scale multiplied by 1000. Together with the zero defaults for near and
			/// far, this means the first update writes both outputs unless the real values are
			/// zero.
			/// </summary>
			Vector3 _rootScale = new Vector3(0,0,0);
			float _cameraNear;
			float _cameraFar;
			int _screenH;
			string _outputScale = "";
			string _outputNearFar = "";
			WatchType<string> _outputScaleWr = new WatchType<string> ("8.2dGUIRoot scale", "");
			WatchType<string> _outputNearFarWr = new WatchType<string> ("8.2dGUI_Camera near/far", "");
			
			float _objPositionZ;
			string _outputPositionZ = "";
			WatchType<string> _outputPositionZWr = new WatchType<string> ("8.GameObject positionZ", "");
			UnityEngine.Transform _advertisePanel;
			
			public WatchUIRoot(){
				_guiRoot = GameObject.Find ("_GameEntry/2dGUIRoot").transform;
				_camera = GameObject.Find ("_GameEntry/2dGUIRoot/2dGUI_Camera").GetComponent<Camera>();
			}
			
			public override void update ()
			{
				// The try covers the whole body, so a destroyed root or camera logs an error on
				// every tick instead of stopping the other watchers in tick.
				try{
					if(_screenH != UnityEngine.Screen.height){
						_screenH = UnityEngine.Screen.height;
					}
					// And 2dGUIRoot localscale is 0.001
					if (!Mathf.Approximately(_rootScale.x, _guiRoot.localScale.x * 1000.0f) ||
					    !Mathf.Approximately(_rootScale.y, _guiRoot.localScale.y * 1000.0f) ||
					    !Mathf.Approximately(_rootScale.z, _guiRoot.localScale.z * 1000.0f) ){
						_outputScale = "[2dGUIRoot.localScale]" + _guiRoot.localScale*1000.0f;
						_outputScaleWr.Value = _outputScale;
						_rootScale.Set(_guiRoot.localScale.x * 1000.0f, _guiRoot.localScale.y * 1000.0f, _guiRoot.localScale.z * 1000.0f);
					}

					if (!Mathf.Approximately(_cameraNear,_camera.nearClipPlane) ||
							     !Mathf.Approximately(_cameraFar, _camera.farClipPlane)){
						_outputNearFar = "[2dGUI_Camera] near:" + _camera.nearClipPlane + "far:" + _camera.farClipPlane;
						_outputNearFarWr.Value = _outputNearFar;
						_cameraNear = _camera.nearClipPlane;
						_cameraFar = _camera.farClipPlane;
					}
					
					// Once found, the panel is kept. After it is destroyed, Unity's null
					// comparison makes the check below false and reporting stops until a new clone
					// appears.
					if(GameObject.Find ("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Advertise(Clone)") != null){
						_advertisePanel = GameObject.Find ("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Advertise(Clone)").transform;
					}
					if(_advertisePanel != null){
						if (!Mathf.Approximately(_objPositionZ, _advertisePanel.localPosition.z)){
							_outputPositionZ = "[Panel_Advertise(Clone)]" + _advertisePanel.localPosition.z;
							_outputPositionZWr.Value = _outputPositionZ;
							_objPositionZ = _advertisePanel.localPosition.z;
						}
					}
				}catch (Exception ex){
					UnityEngine.Debug.LogError(ex);
				}
			}

			public override bool IsJustShowInConsole ()
			{
				return false;
			}
		}

		/// <summary>
		/// Refreshes every 75 frames and stores the boolean flags as 1 or 0.
		/// </summary>
		private class WatchCaching : WatcherBase {
			WatchType<int> _watchEnabled = new WatchType<int> ("Caching/enabled", 0);
			WatchType<int> _watchReady = new WatchType<int> ("Caching/ready", 0);
			WatchType<long> _spaceOccupied = new WatchType<long> ("Caching/spaceOccupied", 0);
			WatchType<long> _spaceFree = new WatchType<long> ("Caching/spaceFree", 0);
			
			int lastFrameCount_ = 0;
			
			public override void update ()
			{
				if (Time.frameCount - lastFrameCount_ >= 75) {
					lastFrameCount_ = Time.frameCount;
					_watchEnabled.Value = (Caching.enabled) ? 1 : 0;
					_watchReady.Value = (Caching.ready) ? 1 : 0;
					_spaceOccupied.Value = Caching.spaceOccupied;
					_spaceFree.Value = Caching.spaceFree;
				}
				
			}
		}		
		 

		/// <summary>
		/// Updated only while the console is in WatchVars mode; null until init.
		/// </summary>
		private static List<WatcherBase> st_watchers_in_console;
		/// <summary>
		/// Updated on every tick; null until init.
		/// </summary>
		private static List<WatcherBase> st_watchers;

		static bool st_is_initialized = false;
		/// <summary>
		/// The flag makes repeated calls do nothing, so watchers are created only once.
		/// </summary>
		public static void init() {
			if( !st_is_initialized ) {
				st_is_initialized =  true;
				st_watchers_in_console = new List<WatcherBase>();
				st_watchers = new List<WatcherBase>();
				addWatcher( new WatchFramesPerSecond() );
				addWatcher( new WatchMemAlloc() );
				addWatcher( new WatchDetectLeaks() );
				addWatcher( new WatchApplicationStats() );
				addWatcher( new WatchUIRoot() );
				addWatcher( new WatchCaching() );
			}
		}

		/// <summary>
		/// Needs init to have run first. Duplicates are not checked, so adding the same watcher
		/// twice makes it update twice per tick.
		/// </summary>
		public static void addWatcher( WatcherBase watcher ) {
			if(  watcher.IsJustShowInConsole()  ) {
				st_watchers_in_console.Add( watcher );
			} else {
				st_watchers.Add( watcher );
			}
		}

		/// <summary>
		/// The watchers' frame-count limits assume one call per frame; always-on watchers update
		/// before the console-only ones.
		/// </summary>
		public static void tick() {
			foreach( WatcherBase wr in st_watchers ) {
				wr.update();
			}
			if( DebugConsoleBaseBehaviour.DisplayMode == DebugConsoleBaseBehaviour.Mode.WatchVars ) {
				foreach( WatcherBase wr in st_watchers_in_console ) {
					wr.update();
				}
			}
		}

		/// <summary>
		/// Returns the last formatted value, which is null until the first tick has run.
		/// </summary>
		public static string fps{
			get{return WatchFramesPerSecond.fps;}
		}
	}

}
