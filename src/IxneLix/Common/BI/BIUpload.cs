/*
 * Sends one log file to the analytics endpoint as a multipart/form-data POST, using
 * HttpWebRequest's asynchronous Begin/End calls. ProcHttpUpload sets up the request and raises
 * both wait flags. HttpEndGetStreamCallback writes the body and then asks for the response, and
 * HttpEndGetResponseCallback deletes the file when the JSON reply carries code 200. The static
 * fields hold the state of the single current upload, and the public flags let callers wait until
 * it is finished. The callbacks run on a thread-pool thread, not on Unity's main thread.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using LitJson;

namespace IxneLix.Common.BI
{
    public class BIUpload
    {
        /// <summary>
        /// The file path and the multipart boundary of the current upload are shared with the
        /// callbacks through these statics. Starting a second upload before the first completes
        /// would overwrite them.
        /// </summary>
        protected static string _uploadingFileName = string.Empty;
        protected static string _boundary = string.Empty;
        protected static bool _waitRequestStream = false;
        protected static bool _waitResponse = false;

        public static bool WaitRequestStream
        {
            get { return _waitRequestStream; }
        }

        public static bool WaitResponse
        {
            get { return _waitResponse; }
        }

        /// <summary>
        /// Accepts the server certificate only when the TLS check reports no policy errors.
        /// </summary>
        protected static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            System.Console.WriteLine("accept" + certificate.ToString());
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        public static void ProcHttpUpload(string file, string uri)
        {
            _uploadingFileName = file;
            if (BIHelper.UseHttps)
            {
                // ServicePointManager's validation callback is process-wide, so setting it here
                // affects every later HTTPS request made through this API.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
            }
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Timeout = 10000;
            CookieContainer cookieContainer = new CookieContainer();
            request.CookieContainer = cookieContainer;
            request.AllowAutoRedirect = true;
            request.Method = "POST";
            // The boundary is the current tick count written in hex. The callback reads the same
            // value back from _boundary to frame the body.
            _boundary = DateTime.Now.Ticks.ToString("X");
            request.ContentType = "multipart/form-data;charset=utf-8;boundary=" + _boundary;
            // Both flags are raised before the asynchronous call starts, so a caller polling them
            // does not start a second upload in the meantime.
            _waitRequestStream = true;
            _waitResponse = true;
            request.BeginGetRequestStream(new AsyncCallback(HttpEndGetStreamCallback), request);
			Debug.LogFormat("BI开始获取请求流 {0} {1}", file, uri);
        }

        protected static void HttpEndGetStreamCallback(IAsyncResult ar)
        {
            bool error = false;
            HttpWebRequest request = (HttpWebRequest)ar.AsyncState;
            Stream reqStream = null;
            FileStream file = null;
            try
            {
                reqStream = request.EndGetRequestStream(ar);

                string refinedFileName = Path.GetFileName(_uploadingFileName);

                string fileInfo = string.Format("Content-Disposition:form-data;name=\"file\";filename=\"{0}\"\r\nContent-Type:application/octet-stream\r\n\r\n", refinedFileName);
                UTF8Encoding enc = new UTF8Encoding();
                byte[] fileBytes = enc.GetBytes(fileInfo.ToString());
                file = File.OpenRead(_uploadingFileName);
                // The whole file is read into memory with one Read call before anything is written
                // to the request.
                byte[] bytes = new byte[file.Length];
                file.Read(bytes, 0, bytes.Length);

                byte[] boundaryBytes = Encoding.UTF8.GetBytes("\r\n--" + _boundary + "\r\n");
                byte[] endBoundaryBytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + _boundary + "--\r\n");

                // The body is written in this order: opening boundary line, the part headers
                // naming the form field "file", the raw file bytes, and then the closing boundary
                // with its trailing "--".
                reqStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                reqStream.Write(fileBytes, 0, fileBytes.Length);
                reqStream.Write(bytes, 0, bytes.Length);
                reqStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            }
            catch (Exception ex)
            {
                // A failure while writing ends the upload here: the response flag is cleared and
                // no response is requested.
                error = true;
                _waitResponse = false;
                Debug.LogError(ex.ToString());
            }
            finally
            {
                if (reqStream != null)
                {
                    reqStream.Close();
                }
                if (file != null)
                {
                    file.Close();
                }
                // The request-stream flag is cleared whether the write succeeded or failed.
                _waitRequestStream = false;
            }

            if (!error)
            {
                _waitResponse = true;
                request.BeginGetResponse(new AsyncCallback(HttpEndGetResponseCallback), request);
				Debug.LogFormat("BI等待获取请求回应 {0}", _uploadingFileName);
            }
        }

        protected static void HttpEndGetResponseCallback(IAsyncResult ar)
        {
            HttpWebRequest request = (HttpWebRequest)ar.AsyncState;
            HttpWebResponse response;
            try
            {
                // If the server answers with an error status, EndGetResponse throws a
                // WebException. Its response is closed and the upload counts as failed, and the
                // file stays on disk.
                response = (HttpWebResponse)request.EndGetResponse(ar);
            }
            catch (Exception ex)
            {
                WebException webEx = ex as WebException;
                if (webEx != null && webEx.Response != null)
                {
                    webEx.Response.Close();
                }
                _waitResponse = false;
                Debug.LogErrorFormat("BI上传文件响应解析失败：{0} {1}", _uploadingFileName, ex.ToString());
                return;
            }
            try
            {
                
                Stream rs = response.GetResponseStream();
                StreamReader sr = new StreamReader(rs);
                string entity = sr.ReadToEnd();
                sr.Close();

                JsonData jsonData = JsonMapper.ToObject(entity);
                // The server reply must be JSON with an integer "code" field. A missing field or
                // non-JSON text throws and is logged below, and the file is kept.
                int code = (int)jsonData["code"];
                if(code != 200)
                {
                    Debug.LogErrorFormat("BI上传文件失败：{0}", _uploadingFileName);
                }
                else
                {
                    // The file is deleted only when the reply has code 200, so any other outcome
                    // leaves it to be sent again.
                    File.Delete(_uploadingFileName);
                    Debug.LogFormat("BI上传文件成功：{0}, 状态 {1}, 返回消息 {2}", _uploadingFileName, response.StatusDescription, entity);
                }
            }
            catch(Exception ex)
            {
                Debug.LogErrorFormat("BI上传文件响应解析失败：{0} {1}", _uploadingFileName, ex.ToString());
            }
            finally
            {
                // Clearing this flag is what allows BIManager to start the next upload.
                _waitResponse = false;
            }
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Debug.LogFormat("BI上传文件网络状态错误：{0}, 状态 {1}", _uploadingFileName, response.StatusDescription);
            }
        }
    }
}
