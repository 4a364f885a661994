/*
 * Holds a character set string and a set of import flags, both fixed at construction because their
 * property setters are private.
 */
using System;

namespace GalraRo.FileHandler
{
	public class EdeImportOptions
	//===========================
	{
		private EDEFile.CliEdeImportOptionsTag _flags;
		private string _charSet;
		public EDEFile.CliEdeImportOptionsTag Flags
		{
			get{ return _flags; }
			private set{ _flags = value; }
		}
		public string CharSet
		{
			get{ return _charSet; }
			private set{ _charSet = value; }
		}

		public EdeImportOptions(string charSet, EDEFile.CliEdeImportOptionsTag flags)
		{
			CharSet = charSet;
			Flags = flags;
		}
	}
}
