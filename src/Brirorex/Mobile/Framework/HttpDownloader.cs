using System;
using System.IO;
using System.Net;
using System.Text;

namespace Brirorex.Mobile.Framework
{
    /// <summary>
    /// Blocking HTTP download helpers; call them off the UI thread.
    /// </summary>
    public class HttpDownloader
    {
        //---------------------------------------------------------------------------------------------------------------------
        // Returns the downloaded text, or an empty string after an error.
        public static string DownloadWebTextFile(string remoteFilename)
        {
            int nFileLen = 0;
            Stream responseStream = null;
            StringBuilder sb = new StringBuilder();
            WebResponse response = null;

            // Download the new web page by making a WebRequest 
            try
            {
                WebRequest request = WebRequest.Create(remoteFilename);
                if (request != null)
                {
                    response = request.GetResponse();
                    if (response != null)
                    {
                        responseStream = response.GetResponseStream();

                        // Allocate a 1k buffer
                        byte[] buffer = new byte[1024];
                        // A stateful decoder keeps multi-byte UTF-8 sequences that span two
                        // 1024-byte reads intact.
                        Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                        // Sized for the worst case, so one buffer of bytes always fits into chars.
                        char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                        // Simple do/while loop to read from stream until no bytes are returned
                        int n = 1;
                        // Read returns 0 only at end of stream; a first read of 0 ends the loop at
                        // once.
                        while (n> 0)
                        {
                            // Read the data into the buffer and write it to the file.
                            n = responseStream.Read(buffer, 0, buffer.Length);
                            int charCount = decoder.GetChars(buffer, 0, n, chars, 0);
                            sb.Append(chars, 0, charCount);
                            nFileLen += n;
                        }
                        // A connection dropped before the announced length ends the stream
                        // without an error, so a shorter body is failed here.
                        if (response.ContentLength > nFileLen)
                            throw new IOException("The connection closed before the whole response was read.");
                    }
                }
            }
            catch ( Exception ex) {
                Logger.LogException(ex);
                sb.Clear();
            }
            finally
            {
	            if (response != null)
		            response.Close();
	
	            if (responseStream != null)
		            responseStream.Close();
            }

            // On error this returns an empty string, never what was read so far.
            return sb.ToString();
        }       
        
        //---------------------------------------------------------------------------------------------------------------------
        public static bool DownloadTextFileToLocalFile2(string remoteFileUrl, string localFilePath)
        {
            string txt = DownloadWebTextFile(remoteFileUrl);
            // A failed download gives no text, and then no file is written. CreateText replaces
            // any existing file.
            if (string.IsNullOrEmpty(txt))
                return false;
            using (StreamWriter writer = File.CreateText(localFilePath))
            {
                writer.Write(txt);
            }

            return true;
        }

       //---------------------------------------------------------------------------------------------------------------------
       // Returns true if the file was downloaded. false otherwise.
       public static bool DownloadTextFileToLocalFile(string remoteFileUrl, string localFilePath)
       {
           bool succeeded = false;
           int nFileLen = 0;
            Stream responseStream = null;
            WebResponse response = null;

           // Download the new web page by making a WebRequest 
           try
           {
               WebRequest request = WebRequest.Create(remoteFileUrl);
                if (request != null)
                {
                    response = request.GetResponse();
                    if (response != null)
                    {
                        responseStream = response.GetResponseStream();

                        // Create a new write file stream on the remote file
                        using (StreamWriter writer = File.CreateText(localFilePath))
                        {
                            // Allocate a 1k buffer
                             byte[] buffer = new byte[1024];
                             Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                             char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(buffer.Length)];

                            // Simple do/while loop to read from stream until no bytes are returned
                             int n = 1;

                            while (n > 0)
                            {
                                // Read the data into the buffer and write it to the file.
                                n = responseStream.Read(buffer, 0, buffer.Length);

                            int charCount = decoder.GetChars(buffer, 0, n, chars, 0);

                                writer.Write(chars, 0, charCount);

                            nFileLen += n;
                        }
                        // A connection dropped before the announced length ends the stream
                        // without an error, so a shorter body is failed here.
                        if (response.ContentLength > nFileLen)
                            throw new IOException("The connection closed before the whole response was read.");
                    }
                }
            }
                // Reached only when no exception was thrown, including when the request or
                // response came back null.
                succeeded = true;
           }
           catch (Exception ex)
           {
               Logger.LogException(ex);
               // The file was begun once the server answered; a part of it would later pass for
               // the whole download, so it goes.
               if (response != null && File.Exists(localFilePath))
                   File.Delete(localFilePath);
           }
            finally
            {
                if (response != null)
                    response.Close();

                if (responseStream != null)
                    responseStream.Close();
            }

           return succeeded;
       }

        //---------------------------------------------------------------------------------------------------------------------
        public static bool DownloadFileToLocalFile(string remoteFileUrl, string localFilePath)
        {
            WebRequest request = null;
            WebResponse response = null;
            int nFileLen = 0;

            try
            {
                request = WebRequest.Create(remoteFileUrl);
                if (request != null)
                {
                    response = request.GetResponse();
                    if (response != null)
                    {
                        using(Stream responseStream = response.GetResponseStream())
                        {
                            // File.Create truncates an existing file; a failed download deletes
                            // the partial one below.
                            using (FileStream local = File.Create(localFilePath))
                            {

                                // Allocate a 1k buffer
                                byte[] buffer = new byte[1024];

                                // Simple do/while loop to read from stream until no bytes are returned
                                int n = 1;
                                while (n > 0) 
                                {
                                    // Read the data into the buffer and write it to the file.
                                    n = responseStream.Read(buffer, 0, buffer.Length);
                                    local.Write(buffer, 0, n);
                                    nFileLen += n;
                                }
                            }
                            // A connection dropped before the announced length ends the stream
                            // without an error, so a shorter body is failed here.
                            if (response.ContentLength > nFileLen)
                                throw new IOException("The connection closed before the whole response was read.");
                        } // using
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // The file was begun once the server answered; a part of it would later pass for
                // the whole download, so it goes.
                if (response != null && File.Exists(localFilePath))
                    File.Delete(localFilePath);
                return false;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
        }
    }

}
