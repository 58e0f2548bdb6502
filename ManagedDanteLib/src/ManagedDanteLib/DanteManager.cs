/*
 * Wraps one native Dante SDK session. The constructor creates the dapi handle and takes the env,
 * runtime and domain handler from it. It then sets up a conmon client with its message callback
 * and a routing devices handle, builds a DanteInterface for each reported local interface plus a
 * shared domain one, and starts a background thread. That thread repeatedly steps the SDK while
 * holding the static TheMutex, then lets each interface process its browse results, and sleeps 100
 * ms between passes. The DDM methods pass fields of a native config block, filled by
 * DDM_SetConfigArg, to the domain handler; connecting, switching domains and refreshing a device
 * hold TheMutex so they never overlap a step. Disposal stops the loop first, then disposes the
 * interfaces and deletes the conmon client, the dapi handle and the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Text;

namespace ManagedDanteLib
{
    public unsafe class DanteManager : IDisposable
    {
        //MEMBER DATA
        internal static Mutex TheMutex = new Mutex();
        /// <summary>
        /// Native buffer with room for 16 identifiers; each DanteInterface receives a pointer to
        /// its own entry.
        /// </summary>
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
        private Boolean   disposed;

        /// <summary>
        /// Static and keyed by the string that Mac builds from a unit's instance id.
        /// </summary>
        public static Dictionary<string, Device> DevicesByMac = new Dictionary<string, Device>();

        // The vendor id that the conmon_audinate_ messages are sent and received under.
        internal static readonly byte[] AudinateVendorId = Encoding.ASCII.GetBytes("Audinate");
        // The units' messages go to Module1.ClientMessageCallback; the SDK keeps calling this delegate.
        private static readonly conmon_client_message_callback ClientMessage = Module1.ClientMessageCallback;

        //Constructor
        // Opens the SDK, its conmon client and routing, one DanteInterface per local interface and
        // one for the current domain, then starts the step-and-browse loop.
        public DanteManager()
        {
            dapi* d;
            conmon_client* client;
            dr_devices* devices;
            // dapi_new returns the handle through the out pointer; env, runtime and handler are
            // all read from that handle, and OnFinalize does not delete them separately.
            Module1.dapi_new(&d);
            dapi = d;
            env = Module1.dapi_get_env(dapi);
            runtime = Module1.dapi_get_runtime(dapi);
            handler = Module1.dapi_get_domain_handler(dapi);
            ddm_config = (dapi_utils_ddm_config*)Module1.@new(408);
            *ddm_config = default(dapi_utils_ddm_config);
            TheConMonContext = (ConMonContext*)Module1.@new((uint)sizeof(ConMonContext));
            // fixed pins the encoded name so its pointer stays valid while the SDK reads it.
            fixed (byte* name = Bytes("ManagedDanteLib"))
                Module1.conmon_client_new_dapi(dapi, Module1.conmon_client_config_new((sbyte*)name), &client);
            TheConMonContext->client = client;
            // Passes the static delegate field, so the delegate the SDK calls stays referenced for
            // the life of the type.
            Module1.conmon_client_set_message_callback(client, ClientMessage);
            Module1.dr_devices_new_dapi(dapi, &devices);
            identifiers = (aud_interface_identifier_t*)Module1.@new(16 * (uint)sizeof(aud_interface_identifier_t));
            // The capacity passed is 16, the same as the buffer size; the returned count sets how
            // many per-interface wrappers are built.
            danteInterfaces = new DanteInterface[Module1.aud_interface_get_identifiers(env, identifiers, 16)];
            for (int i = 0; i < danteInterfaces.Length; ++i)
            {
                danteInterfaces[i] = new DanteInterface(dapi, client, devices, identifiers + i);
            }
            // A null identifier gives the domain-wide wrapper, stored in a static. Only this
            // wrapper is started here; the per-interface ones are only created.
            DanteInterface.Domain = new DanteInterface(dapi, client, devices, null);
            DanteInterface.Domain.Start();
            // Start runs last, so the loop never sees a partly built interface array.
            Start();
        }

        // A C string (UTF-8, zero-terminated) for the SDK, and one back from it.
        internal static byte[] Bytes(string text)
        {
            // The terminator is appended before encoding, so the array ends in a zero byte, e.g.
            // "ab" becomes 0x61 0x62 0x00.
            return Encoding.UTF8.GetBytes(text + "\0");
        }
        internal static string Str(sbyte* text)
        {
            // Counts bytes up to the first zero, e.g. 'a','b',0 gives length 2; a null pointer
            // skips the loop and returns null.
            int length = 0;
            while (text != null && text[length] != 0) ++length;
            return text == null ? null : new string(text, 0, length, Encoding.UTF8);
        }

        // The MAC ("XX:XX:XX:XX:XX:XX") in a unit's instance id, that its Device is known by.
        internal static string Mac(dante_instance_id* instance)
        {
            // Reads the first six bytes as upper-case hex, e.g. 0A 1B 2C 3D 4E 5F becomes
            // "0A:1B:2C:3D:4E:5F".
            string mac = instance->device_id[0].ToString("X2");
            for (int k = 1; k < 6; ++k)
            {
                mac += ":" + instance->device_id[k].ToString("X2");
            }
            return mac;
        }

        // ConMon Callbacks
        private uint ConMon_event_loop_init(conmon_client* client)
        {
            return Module1.conmon_examples_event_loop_init(client);
        }
        private uint ConMon_wait_for_response(conmon_client* client, timeval* timeout)
        {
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
            // Stop clears this flag; the loop checks it only after a whole pass, including the
            // sleep.
            MainLoop_DAPI_Running = true;
            do
            {
                // Mutex to avoid concurrancy between dapi_step and DDM Manager
                TheMutex.WaitOne();
                // Only the step runs under the lock; ProcessBrowse below runs outside it.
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
                Thread.Sleep(100);
            } while (MainLoop_DAPI_Running);
        }
        //Destructor
        [HandleProcessCorruptedStateExceptions]
        ~DanteManager()
        {
            // The finalizer path runs the same cleanup as Dispose(true), through OnFinalize.
            Dispose(false);
        }  
        private void OnDispose()
        {
            OnFinalize();
        }
        private void OnFinalize()
        {
            Stop();
            if (danteInterfaces != null)
            {
                // Interfaces are disposed in reverse order of creation, before the client and dapi
                // that they were built from are deleted.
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
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if (disposed)
            {
                return;
            }
            // The flag is set before cleanup starts, so a second Dispose or a later finalizer call
            // returns at once.
            disposed = true;
            if (disposing)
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
            this.Thread_DAPI = new Thread(new ThreadStart(MainLoop_DAPI));
            Thread_DAPI.Start();
            // Start returns only once the new thread reports it is alive, polling every 100 ms.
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
                // The flag is cleared under the lock. The thread is then given one second to
                // finish, and it is aborted if Join times out.
                TheMutex.WaitOne();
                MainLoop_DAPI_Running = false;
                if ((Thread_DAPI != null) && (Thread_DAPI.IsAlive))
                {
                    if (Thread_DAPI.Join(new TimeSpan(0, 0, 1)) != true)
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
            // Uses the domain name and port stored by DDM_SetConfigArg, so that must run first.
            Module1.dante_domain_handler_set_manual_ddm(this.handler, this.ddm_config->domain_name, this.ddm_config->domain_router_port);
            return;
        }
        //DDM_SetConfigArg
        // Takes "--ddm=host:port", "--user=name" or "--pass=password"; other arguments are ignored.
        public void DDM_SetConfigArg(string arg)
        {
            // A limit of 2 keeps any later '=' inside the value, and a missing '=' gives an empty
            // value.
            string[] pair = arg.Split(new char[] { '=' }, 2);
            string value = pair.Length > 1 ? pair[1] : "";
            // The last colon splits host from port, e.g. "--ddm=host:8000" gives name "host" and
            // port 8000; with no colon the port is 0. ushort.Parse throws on non-digits or values
            // above 65535.
            int colon = value.LastIndexOf(':');
            switch (pair[0])
            {
                case "--ddm":
                    // 128 and 64 are the sizes passed to Copy for these config buffers, and Copy
                    // keeps the text within them.
                    Copy(colon < 0 ? value : value.Substring(0, colon), ddm_config->domain_name, 128);
                    ddm_config->domain_router_port = colon < 0 ? (ushort)0 : ushort.Parse(value.Substring(colon + 1));
                    break;
                case "--user":
                    Copy(value, ddm_config->user, 64);
                    break;
                case "--pass":
                    Copy(value, ddm_config->password, 64);
                    break;
            }
        }
        private static void Copy(string text, sbyte* target, int size)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            // Keeps at most size-1 bytes and then writes a zero terminator, e.g. 200 bytes into
            // 128 keeps 127.
            int length = Math.Min(bytes.Length, size - 1);
            Marshal.Copy(bytes, 0, (IntPtr)target, length);
            target[length] = 0;
        }
        //DDM_Connect
        public void DDM_Connect()
        {
            TheMutex.WaitOne();
            try
            {
                Module1.dante_domain_handler_connect(this.handler, this.ddm_config->user, this.ddm_config->password);
            }
            finally
            {
                TheMutex.ReleaseMutex();
            }
        }
        //DDM_GetAvailableDomains
        public List<string> DDM_GetAvailableDomains()
        {
            List<string> domains = new List<string>();
            // Reads the count first, then fetches each entry by index and converts its name with
            // Str.
            uint count = Module1.dante_domain_handler_num_available_domains(this.handler);
            for (uint i = 0; i < count; ++i)
            {
                dante_domain_info info = Module1.dante_domain_handler_available_domain_at_index(this.handler, i);
                domains.Add(Str(info.name));
            }
            return domains;
        }
        //DDM_GetCurrentDomainName
        public string DDM_GetCurrentDomainName()
        {
            dante_domain_info info = Module1.dante_domain_handler_get_current_domain(this.handler);
            return Str(info.name);
        }
        //DDM_SetCurrentDomain
        public void DDM_SetCurrentDomain(string name)
        {
            TheMutex.WaitOne();
            try
            {
                fixed (byte* text = Bytes(name))
                {
                    // The domain is looked up by name, then selected by the uuid in the returned
                    // info.
                    dante_domain_info info = Module1.dante_domain_handler_available_domain_with_name(this.handler, (sbyte*)text);
                    Module1.dante_domain_handler_set_current_domain_by_uuid(this.handler, info.uuid);
                }
            }
            finally
            {
                TheMutex.ReleaseMutex();
            }
        }
        //RefreshDevice
        // The device reopens its routing and reads its AVDECC descriptors again.
        public void RefreshDevice(Device device)
        {
            TheMutex.WaitOne();
            try
            {
                // Runs under the lock so the device's work never overlaps a dapi step.
                device.Refresh();
            }
            finally
            {
                TheMutex.ReleaseMutex();
            }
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
            // The finalizer is suppressed after explicit disposal, so cleanup runs only once.
            GC.SuppressFinalize(this);
        }
    }
}
