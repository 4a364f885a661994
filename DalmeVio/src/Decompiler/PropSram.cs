namespace DalmeVio.Decompiler
{	using log4net;

	/// <summary>
	/// Class to store the decompiled SRAM data 
	/// </summary>
	public class PropSram
	{
		/// <summary>
		/// Simple Logging
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(PropSram));

		/// <summary>
		/// The property
		/// </summary>
		public uint PropId;

		/// <summary>
		/// The data
		/// </summary>
		public string Data;

		/// <summary>
		/// Initializes a new instance of the <see cref="PropSram"/> class.
		/// </summary>
		/// <param name="propId">The prop id.</param>
		/// <param name="data">The data.</param>
		public PropSram(uint propId, string data)
		{
			PropId = propId;
			Data = data;
			// Runs for every instance, so debug logging lists every SRAM value.
			Log.DebugFormat("Prop id: {0} value: {1}", PropId, Data);
		}
	}
}
