namespace EldaTor
{
	using System;

	public class GameTime
	{
		public static GameTime instance = new GameTime();

		/// <summary>
		/// Seconds the server clock is ahead of this device, set by whoever learns the server time.
		/// </summary>
		public int serverTimeOffset = 0;

		/// <summary>
		/// Unix seconds now (UTC), by the device clock.
		/// </summary>
		public int getNowTimeStamp()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>
		/// Unix seconds now, corrected to the server clock.
		/// </summary>
		public int getAdjustTime()
		{
			return getNowTimeStamp() + serverTimeOffset;
		}

		public void SetServerTime(int serverTimeStamp)
		{
			serverTimeOffset = serverTimeStamp - getNowTimeStamp();
		}

		/// <summary>
		/// Unix seconds of dt; a Local or Unspecified dt is read as device local time, as DateTime.Now gives.
		/// </summary>
		public int getDateTime2TimeStamp(DateTime dt)
		{
			return (int)new DateTimeOffset(dt).ToUnixTimeSeconds();
		}
	}
}
