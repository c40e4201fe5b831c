namespace AntiCheat.Detector
{
	/// <summary>
	/// Static manager that can be notified if cheating is detected.
	/// </summary>
	public static class CheatDetecting
	{
		#region Fields
		
		/// <summary>
		/// Cheat status
		/// </summary>
		static bool cheat = false;
		#endregion
		
		#region Methods

		/// <summary>
		/// Call when cheat detected
		/// </summary>
		public static void OnCheatDetected ()
		{	
			// Nothing here clears the flag, so it stays set for the rest of the run.
			cheat = true;
		}

		public static bool CheatStatus ()
		{	
			return cheat;
		}
		

		#endregion
	}
}
