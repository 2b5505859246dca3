/**********************************************************
 * 名称：LoopbackServer
 * 功能：Unity异步监听器,用于监听本地来指定端口的回调，每次请求都会打开一个新的线程
 * 原理：打开一个浏览器，浏览器的回调地址为本地的监听地址,然后通过流拿到回调携带的数据
 * *******************************************************/
using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Threading;
using System.Text;

namespace IxneLix.Login
{
    /// <summary>
    /// Runs an HttpListener on a worker thread and serves as a Unity coroutine yield instruction:
    /// MoveNext reports true until the worker has read one request, so a coroutine that yields this
    /// object resumes only once GetAuthCode and GetState have values to return.
    /// </summary>
    public class LoopbackServer : IEnumerator
    {
        //用于保存监听线程对象
        Thread m_WorkingThread;
        //用于保存监听对象
        HttpListener m_Listener;
        //用于保存监听返回的数据结果
        string m_Code;
        //用于保存监听返回的state参数
        string m_State;
        //监听回调逻辑,相当于原主线程的loop
        void LoopWork()
        {
            // Clears the shared static result before waiting; the callback only records its
            // argument there, and the code below reads the IAsyncResult returned by
            // BeginGetContext instead.
            m_IAsyncResult = null;
            // The listener itself is passed as the async state because GetResultFromListener casts
            // AsyncState back to HttpListener to end the request.
            IAsyncResult m_Result = this.m_Listener.BeginGetContext( ListenerCallbackAsync, m_Listener );
            // Blocks only the worker thread until a request arrives; the Unity main thread keeps
            // polling MoveNext in the meantime.
            m_Result.AsyncWaitHandle.WaitOne();//致使线程暂停
            while ( !m_Result.IsCompleted )
            {
                Thread.Sleep( 10 );//等待异步任务完成
            }

            // Code and state are stored before the listener is closed and m_KeepWaiting is
            // cleared, so once MoveNext returns false the waiting coroutine can read both; only
            // this first request is taken, since the listener is closed right after.
            m_Code = GetResultFromListener( m_Result, out m_State );
            //关闭监听对象
            m_Listener.Close();
            //销毁对象
            m_Listener = null;
            //用于外部监听
            m_KeepWaiting = false;
        }

        /// <summary>
        /// m_KeepWaiting has to be set before the thread starts: set afterwards, a very fast
        /// request could clear it first and be overwritten, leaving the coroutine waiting forever;
        /// if the listener fails to start, the exception leaves this constructor before any thread
        /// exists.
        /// </summary>
        public LoopbackServer( string[] addressPrefix )
        {
            //初始化为等待状态
            this.m_KeepWaiting = true;
            //启动线程
            this.StartlistenerThread( addressPrefix );
        }

        /// <summary>
        /// A null Current makes Unity simply wait for the next frame, so the yielding coroutine
        /// rechecks MoveNext once per frame.
        /// </summary>
        public object Current
        {
            get
            {
                return null;
            }
        }
        //用于外部启动协程监听的状态
        bool IEnumerator.MoveNext()
        {
            // Returns the flag the worker clears; true keeps the yielding coroutine suspended.
            return this.m_KeepWaiting;
        }

        void IEnumerator.Reset()
        {
            // Aborts the worker and closes the listener if the worker has not already set it to
            // null; m_KeepWaiting is left unchanged, so a coroutine still yielding this object
            // keeps waiting.
            if ( this.m_WorkingThread == null )
            {
                return;
            }

            //中断线程
            this.m_WorkingThread.Abort();
            HttpListener t_Listener = this.m_Listener;
            if ( t_Listener != null )
            {
                t_Listener.Close();
            }
        }
        //获取最终监听的结果
        public string GetAuthCode()
        {
            return m_Code;
        }
        //获取回调携带的state参数
        public string GetState()
        {
            return m_State;
        }

        /// <summary>
        /// Prefixes must be added before Start, and each one must end with a slash or Prefixes.Add
        /// throws; LoginManager passes its redirect URL here, so this is where the browser's
        /// redirect arrives.
        /// </summary>
        private void StartlistenerThread( string[] addressPrefix )
        {
            //准备监听对象
            this.m_Listener = new HttpListener();
            //设置监听的请求地址,因为unity是异步请求
            foreach ( var item in addressPrefix )
            {
                this.m_Listener.Prefixes.Add( item );
            }
            //启动监听
            this.m_Listener.Start();
            //创建线程
            this.m_WorkingThread = new Thread( LoopWork );
            //启动线程
            this.m_WorkingThread.Start();
        }

        /// <summary>
        /// Performs the same single-request wait as LoopWork but on the calling thread, which stays
        /// blocked until one request arrives, and returns only the code; on any exception it closes
        /// the listener and rethrows the same exception.
        /// </summary>
        public static string NonblockingListener( string[] prefixes )
        {
            HttpListener listener = new HttpListener();
            try
            {
                foreach ( string s in prefixes )
                {
                    listener.Prefixes.Add( s );
                }
                listener.Start(); //开始监听
                //异步语法写错有可能导致回调时表现出的效果不符合预期
                IAsyncResult t_ast = listener.BeginGetContext( ListenerCallbackAsync, listener );
                t_ast.AsyncWaitHandle.WaitOne();//致使线程暂停
                while ( !t_ast.IsCompleted )
                {
                    Thread.Sleep( 10 );//等待异步任务完成
                }
                // Uses the overload that discards the state, so this path does no state check.
                string args = GetResultFromListener( t_ast );
                listener.Close();
                return args;
            }
            catch ( Exception e )
            {
                Console.WriteLine( e );
                listener.Close();
                throw;
            }
        }
        //http应答监听事件回调逻辑
        static IAsyncResult m_IAsyncResult;
        /// <summary>
        /// 监听事件回调
        /// </summary>
        /// <param name="result"></param>
        public static void ListenerCallbackAsync( IAsyncResult result )
        {
            //只是将接收到的结果赋值给一个全局变量
            m_IAsyncResult = result;
        }

        /// <summary>
        /// 监听事件回调
        /// </summary>
        /// <param name="result"></param>
        public static string GetResultFromListener( IAsyncResult result )
        {
            // Overload for callers that need only the code; the state is still read and logged,
            // then dropped.
            string state;
            return GetResultFromListener( result, out state );
        }

        /// <summary>
        /// Ends the pending accept, reads the code and state query parameters, and sends back a
        /// fixed HTML page so the browser gets a reply; for a request to "/?code=abc&amp;state=123"
        /// it returns "abc" and sets state to "123", and a missing parameter gives null.
        /// </summary>
        private static string GetResultFromListener( IAsyncResult result, out string state )
        {
            //接受回调结果
            HttpListener listener = ( HttpListener ) result.AsyncState;
            //多线程连接回调队列,连接下一个客户端
            HttpListenerContext context = listener.EndGetContext( result );
            HttpListenerRequest request = context.Request;


            //抽取code与state参数
            string data = request.QueryString.Get( "code" );
            state = request.QueryString.Get( "state" );

            UnityEngine.Debug.Log( state );

            //这里返回页面数据，如果不处理则回调方没有回调页面
            HttpListenerResponse response = context.Response;
            string token = "<HTML><BODY>Login Success! Please return to the game editor!</BODY></HTML>";
            byte[] rbuffer = Encoding.UTF8.GetBytes( token );

            // Content length is set before the first write, because the headers go out with the
            // body and cannot change afterwards.
            response.ContentLength64 = rbuffer.Length;
            Stream output = response.OutputStream;
            output.Write( rbuffer, 0, rbuffer.Length );

            // Closing the output stream completes the response sent to the browser.
            output.Close();
            return data;
        }

        //用于外部实时监听
        bool m_KeepWaiting;
    }
}
