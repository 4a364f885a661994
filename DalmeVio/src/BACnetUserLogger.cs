/*
 * Mirrors messages to a log4net logger and to an optional user log file. Init opens the file, or
 * falls back to TextWriter.Null if no name is given or the create fails. Write sends each message
 * to the logger and, when a file is open, appends and flushes it.
 */
using System;
using System.IO;
using log4net;

namespace DalmeVio
{
    public class BACnetUserLogger
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BACnetUserLogger));
        
        public void Init(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                txtWriter = TextWriter.Null;
                return;
            }

            try
            {
                // File.Create truncates any existing file of that name.
                LogFileName = Path.GetFullPath(fileName);
                fp = File.Create(LogFileName);
                txtWriter = new StreamWriter(fp);
            }
            catch (Exception ex)
            {
                // After a failed create the writer stays TextWriter.Null, so Write and HasLogger
                // behave as if no file was given.
                log.ErrorFormat("Create \"{0}\" failed ({1})", LogFileName, ex.Message);
                txtWriter = TextWriter.Null;
            }
        }

        public void Write(ILog logger, string format, params object[] args)
        {
            if (logger != null)
                logger.InfoFormat(format, args);

            if (txtWriter == TextWriter.Null) 
                return;
            
            try
            {
                // Each line is flushed at once, and any write exception is swallowed so it does
                // not reach the caller.
                txtWriter.WriteLine(format, args);
                txtWriter.Flush();
            }
            catch { }
        }

        public bool HasLogger() { return txtWriter != TextWriter.Null; }
        public string LogFileName { get; private set; }
        private TextWriter txtWriter = TextWriter.Null;
        private Stream fp = Stream.Null;

        ~BACnetUserLogger()
        {
            if (txtWriter == TextWriter.Null) return;

            fp.Close();
        }
	}
}
