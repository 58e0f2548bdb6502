using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace ManagedDanteLib
{
    public unsafe class DanteManager : IDisposable
    {
        //MEMBER DATA
        internal static Mutex TheMutex = new Mutex();
        private aud_interface_identifier_t* identifiers;
        private aud_env* env;
        private dapi* dapi;
        private dante_runtime* runtime;
        private dante_domain_handler* handler;
        private ConMonContext* TheConMonContext;
        private dapi_utils_ddm_config* ddm_config;
        private DanteInterface[] danteInterfaces;

        private Thread    Thread_DAPI;
        private Boolean   MainLoop_DAPI_Running;

        public static Dictionary<string, Device> TheDictionary = new Dictionary<string, Device>();

        // ConMon Callbacks
        private uint ConMon_event_loop_init(conmon_client* client)
        {
            return Module1.conmon_examples_event_loop_init(client);
        }
        private uint ConMon_wait_for_response(conmon_client* client, timeval* timeout)
        {
            // Returns 0 at once without waiting.
            return 0;
        }
        private uint ConMon_event_loop_run_once(timeval* timeout)
        {            
            return Module1.conmon_examples_event_loop_run_once(timeout);
        }
        private uint ConMon_event_loop_run_until(timeval* abs_time)
        {
            return Module1.conmon_examples_event_loop_run_until(abs_time);

        }
        private uint ConMon_run_event_loop_body(timeval* timeout_p)
        {
            return Module1.run_event_loop_body(timeout_p);
        }
        private void MainLoop_DAPI()
        {
            // Set on the loop thread itself, so a Stop that runs before this line is overridden.
            MainLoop_DAPI_Running = true;
            do
            {
                // Mutex to avoid concurrancy between dapi_step and DDM Manager
                TheMutex.WaitOne();
                Module1.dapi_utils_step(runtime, 0xFFFFFFFF, 0);
                TheMutex.ReleaseMutex();

                //Browsing Call backs
                if (danteInterfaces != null)
                {
                    for (int i = 0; i < danteInterfaces.Length; ++i)
                    {
                        danteInterfaces[i].ProcessBrowse();
                    }
                }
                // Limits the loop to about ten step-and-browse passes per second.
                Thread.Sleep(100);
            } while (MainLoop_DAPI_Running);
        }
        //Destructor
        [HandleProcessCorruptedStateExceptions]
        ~DanteManager()
        {
            Dispose(false);
        }  
        private void OnDispose()
        {
            OnFinalize();
        }
        private void OnFinalize()
        {
            // Stop comes first so the loop thread no longer calls ProcessBrowse on interfaces that
            // are disposed below.
            Stop();
            if (danteInterfaces != null)
            {
                // Interfaces are disposed in reverse order, and all of them before the conmon
                // client and dapi are deleted.
                for (int i = danteInterfaces.Length -1; i >= 0; --i)
                {
                    IDisposable disposable = danteInterfaces[i];
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            if (TheConMonContext != null)
            {
                Module1.conmon_client_delete(TheConMonContext->client);
            }
            if (dapi != null)
            {
                Module1.dapi_delete(dapi);
            }
            if (ddm_config != null)
            {
                Module1.delete(ddm_config, 408);
            }
        }
        //Dispose
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
        {
            // True comes from Dispose() and false from the finalizer; both paths run the same
            // cleanup.
            if (A_0)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }
        //Start
        public void Start()
        {
            Thread T1 = new Thread(new ThreadStart(MainLoop_DAPI));
            this.Thread_DAPI = T1;  
            T1.Start();
            // Start returns only once the loop thread reports alive.
            if (!Thread_DAPI.IsAlive)
            {
                do
                {
                    Thread.Sleep(100);
                } while (!Thread_DAPI.IsAlive);
            }
        }
        //Stop
        public void Stop()
        {
            try
            {
                TheMutex.WaitOne();
                // The loop tests this flag only at the end of an iteration, so a step and browse
                // pass already under way still completes.
                MainLoop_DAPI_Running = false;
                if ((Thread_DAPI != null) && (Thread_DAPI.IsAlive))
                {
                    TimeSpan S1 = new TimeSpan(0, 0, 1);
                    // Join waits at most one second; a loop thread still running after that is
                    // aborted. TheMutex stays held the whole time, so the loop cannot start
                    // another dapi_utils_step while Stop runs.
                    if (Thread_DAPI.Join(S1) != true)
                    {
                        Thread_DAPI.Abort();
                    }
                }
            }
            finally
            {
                TheMutex.ReleaseMutex();
            }            
        }
        //DDM_GetStatus
        public string DDM_GetStatus()
        {
            return new string(Module1.ddh_state_to_string(Module1.dante_domain_handler_get_state(this.handler)));
        }
        //DDM_SetHandler
        public void DDM_SetHandler()
        {
            Module1.dante_domain_handler_set_manual_ddm(this.handler, this.ddm_config->domain_name, this.ddm_config->domain_router_port);
            return;
        }
        //DDM_StopConnect
        public void DDM_StopConnect()
        {
            Module1.user_event_loop_pause = 0x00000000;
        }

        //Interfaces
        public uint Interfaces
        {
            get { return (uint)danteInterfaces.Length; }
        }

        //Interface
        [System.Runtime.CompilerServices.IndexerName("Interface")]
        public DanteInterface this[uint index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index < danteInterfaces.Length)
                {
                    return danteInterfaces[index];
                }
                return null;
            }
        }
        //DanteDomainHandler
        public dante_domain_handler* DanteDomainHandler
        {
            get
            {
                return handler;
            }
        }
        //IDisposable
        public void Dispose()
        {
            Dispose(true);
            // Native objects were already released by Dispose(true); suppressing the finalizer
            // keeps them from being deleted a second time.
            GC.SuppressFinalize(this);
        }
    }
}
