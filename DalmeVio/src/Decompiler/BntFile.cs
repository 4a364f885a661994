namespace DalmeVio.Decompiler
{	using DrasaNo.DataEncoding;
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;

	/// <summary>
	/// Class for writing the program file from decoded parameterblock Prop data
	/// </summary>
	public static class BntFile
	{   /// <summary>
		/// Method to create a .bnt header
		/// </summary>
		/// <param name="w"></param>
		/// <param name="standard"></param>
		/// <param name="charset"></param>
		/// <param name="originalInputFileName"></param>
		public static void CreateHeader(System.IO.StreamWriter w, string standard, string charset, string originalInputFileName)
		{
			// Local time, formatted day-first, goes into the header date field.
			var now = System.DateTime.Now;

			var sb = new StringBuilder();
			// The header uses "\n" endings regardless of the platform newline.
			sb.Append("# Created by decompiling the presistency information" + "\n\n");

			sb.Append("[header]" + "\n");
			sb.AppendFormat("character_set = {0}" + "\n", charset);
			sb.AppendFormat("standard = {0}" + "\n", standard);
			sb.AppendFormat("name = {0}" + "\n", originalInputFileName); 
			sb.AppendFormat("date = {0}" + "\n", now.ToString("dd.MM.yyyy HH:mm:ss"));
			sb.Append("mayor-version = 4" + "\n"); 
			sb.Append("minor-version = 0" + "\n");
			sb.Append("modification-index = 0" + "\n");
			
			sb.AppendLine();

			w.Write(sb.ToString()); 
		}
	}
}
