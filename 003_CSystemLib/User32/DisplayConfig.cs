using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace CSystemLib.User32
{
    public partial class DisplayConfig
    {

        /// <summary>
        /// specifies the parameters the operating system is to use when determining which path
        /// or paths to retrieve information about.
        /// </summary>
        [Flags]
        public enum QueryDisplayFlags : uint
        {
            /// <summary>
            /// Not a Windows flag. It only serves as the "nothing set" value.
            /// </summary>
            Zero = 0,
            /// <summary>
            /// Retrieves information about all paths in the current configuration whether the paths are connected (if
            /// the SDC_ONLY_ACTIVE_PATHS flag is specified) or disconnected (if the SDC_ONLY_ACTIVE_PATHS flag is
            /// not specified). The operating system does not return information about modes that are no
            /// longer used by any path, so information about some inactive paths may not be returned. For
            /// default monitor configurations, specify this value to retrieve information about all possible paths.
            /// </summary>
            /// <remarks>
            /// <para>
            /// An application typically calls the QueryDisplayConfig function with the SDC_ALL_PATHS flag specified
            /// to retrieve information about all possible paths. An application allows users to save their display
            /// settings and apply them later.
            /// </para>
            /// <para>
            /// The display fails to be turned on if users attempt to set an invalid display topology or an invalid
            /// display setting. Users might also generate an invalid configuration by changing the capabilities of the
            /// display. To help an application enumerate only valid display paths, the SetDisplayConfig function
            /// validates the specified display paths, makes what adjustments it can, and performs the configuration
            /// set only if it determines that a display path is valid. The actual set of potentially active paths is
            /// dependent on the display resources available in the current configuration of the hardware and the suggested
            /// path configuration.
            /// </para>
            /// <para>
            /// A path is treated as valid even if it is not active. Two typical reasons for a path to be inactive
            /// are as follows: a user could have chosen not to use the path (for example, if there are more potentially
            /// active paths than there are adapter sources) or the adapter source has more paths than there are adapter
            /// targets and so some adapter targets are not configured with an active path
            /// </para>
            /// </remarks>
            AllPaths = 0x00000001,
            /// <summary>
            /// Retrieves information about all active paths in the persistence database. An active path is a
            /// path between a source and an attached (or active) target. An inactive path is a path between a
            /// source and a disconnected (or inactive) target. The information that this flag returns is relevant
            /// only when the display is not in Extend mode.
            /// </summary>
            /// <remarks>
            /// <para>
            /// An application uses this value to determine the current configuration. It calls the QueryDisplayConfig
            /// function with the SDC_ONLY_ACTIVE_PATHS flag specified, and the function retrieves information
            /// about paths that are attached and active. An application typically calls the function with this flag
            /// specified when it originally queries the display and whenever a change occurs in the display configuration.
            /// It then uses the existing display settings and the results from the function to determine which paths
            /// and modes are new and which ones are now invalid. An application generally should avoid generating its
            /// own path configurations, but instead should make the adjustments listed previously to one of the paths
            /// that this function has returned.
            /// </para>
            /// <para>
            /// This value can also be used by itself to query the database for all paths that are active in the current
            /// display configuration, when that configuration is not Extend mode. If ONLY_ACTIVE_PATHS is used in
            /// extended mode only the source path of one adapter will be returned.
            /// </para>
            /// </remarks>
            OnlyActivePaths = 0x00000002,

            /// <summary>
            /// Retrieves information about the current display configuration from the persistence database. This database holds
            /// the configuration that will take effect after the next system restart regardless of what the current
            /// configuration is at the time of the call to QueryDisplayConfig.
            /// </summary>
            DatabaseCurrent = 0x00000004
        }


        /// <summary>
        /// Notes: all non-zero fields must be directly or indirectly connected
        /// </summary>
        [Flags]
        public enum DisplayConfigTopologyId : uint
        {
            /// <summary>
            /// Placeholder value. GetCurrentMonitorMode returns it when the topology was not
            /// queried.
            /// </summary>
            Zero = 0,
            /// <summary>
            /// Indicates that only the internal display is in use. This value is applicable to devices with internal display
            /// panels, such as laptops with lids and portrait tablets.
            /// </summary>
            /// <remarks>
            /// When an internal display becomes the only output
            /// device being used for the system, the internal display becomes the primary display.
            /// </remarks>
            Internal = 0x00000001,

            /// <summary>
            /// Indicates that the same image is shown on all displays.
            /// "Clone" is not available if a partial mode in any CCD path cannot be cloned. When
            /// "Clone" is specified, for each cloned display, one path will include a source mode and a target mode
            /// so Windows can set the monitor's mode.
            /// All other paths will contain only a target mode.
            /// </summary>
            /// <remarks>
            /// An application can determine the desktop image to use, the appropriate
            /// refresh rate, and so on, by determining the mode that is in use by a target and then calling the
            /// QueryDisplayConfig function to determine all the active paths for the current configuration. Of these
            /// potential paths, the application uses the one whose flags field includes the DISPLAYCONFIG_PATH_ACTIVE
            /// and DISPLAYCONFIG_PATH_MODE_IDX_INVALID flags exactly one of the paths must meet these two conditions.
            /// Then the application locates a source mode whose id and adapterId match the ones that apply for this
            /// path. This mode is the desktop image. (For more information about paths, sources, and targets, see
            /// the Remarks for the DISPLAYCONFIG_PATH_INFO structure.)
            /// If one monitor does not support a clone mode, then clone is not an option. In this case the OS
            /// will auto-switch the user to "Extend."
            /// </remarks>
            Clone = 0x00000002,

            /// <summary>
            /// Indicates that different images are shown on each monitor. This value includes
            /// arbitrary movement of the display desktop between monitors and the display driver.
            /// </summary>
            /// <remarks>
            /// "Extend" is not available if a partial mode in any CCD path cannot be extended. When "Extend" is
            /// specified, for each extended display, one path will include a source mode and a target mode so that
            /// Windows can set the monitor's mode. All other paths will contain only a target mode.
            /// (emphasis added)When used by itself, this value does not fully specify a display configuration. Rather,
            /// this value requests that an application modify an existing configuration, using the least disruptive choices for
            /// such things as which sources to force off. In particular, the system chooses which adapters to disable and which
            /// to enable. The system will not disable a display adapter if it is required to enable a connector, in other words, a
            /// target, and will not disable an adapter whose target is connected to a sink, in other words, a monitor.
            /// If there is no valid configuration in the persistence database for the system to use, this value will fail.
            /// </remarks>
            Extend = 0x00000004,

            /// <summary>
            /// Indicates that only the external display is in use. On desktop systems, external display means the topmost display
            /// in Z-order. On portable systems, if the internal display is active, then the external display is any other connected
            /// display. If the internal display is not active, then a secondary display is chosen as the external display.
            /// When an external display becomes the only output device being used for the system, the external display
            /// becomes the primary display.
            /// </summary>
            External = 0x00000008

            /*
            Windows uses the topology ID value as a mask: only bits 0x00000001, 0x00000002, 0x00000004, and 0x00000008 are
            valid in the topology ID. A valid topology ID can have no more than one bit set. The following lists describe the
            kinds of misuse the DisplayConfigSetDeviceInfo function:
               If an application camel cases-sets any other bit in addition to one or more of these bits, the code returns ERROR_INVALID_PARAMETER.
               If an application camel cases-sets any bit but one or more of these bits, the code returns ERROR_GEN_FAILURE (for Windows 7 and later)
               or ERROR_INVALID_PARAMETER (for earlier OS versions).
            This means that passing multiple valid topology IDs will cause ERROR_GEN_FAILURE and can artifically turn off a display.
            */
        }


        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd319069(v=vs.85).aspx
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public enum StatusCode : uint
        {
            /// <summary>
            /// API succeeded
            /// </summary>
            Success = 0,
            /// <summary>
            /// The specified SourceMode is not available on this system.
            /// </summary>
            InvalidParameter = 87, // ERROR_INVALID_PARAMETER

            /// <summary>
            /// The function is not supported with the video present network (VidPN) manager installed on the current system. 
            /// </summary>
            NotSupported = 50, // ERROR_NOT_SUPPORTED

            /// <summary>
            /// The caller does not have the required permission to complete this operation.
            /// </summary>
            AccessDenied = 5, // ERROR_ACCESS_DENIED

            /// <summary>
            /// An unspecified failure occurred in the driver.
            /// </summary>
            GenFailure = 31, // ERROR_GEN_FAILURE

            /// <summary>
            /// The operation failed due to an unspecified misconfiguration error in the display path table
            /// .
            /// </summary>
            BadConfiguration = 1610, // ERROR_BAD_CONFIGURATION

            /// <summary>
            /// Either an insufficient buffer was passed in or the 
            /// wrong API was queried for the the buffer size.
            /// </summary>
            InSufficientBuffer = 122, // ERROR_INSUFFICIENT_BUFFER

        }

        /// <summary>
        /// Retrieves the size of the buffers that are required to call the QueryDisplayConfig function.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd319040(v=vs.85).aspx
        /// </summary>
        [DllImport("User32.dll")]
        private static extern StatusCode GetDisplayConfigBufferSizes(QueryDisplayFlags flags, out int numPathArrayElements, out int numModeInfoArrayElements);


        /// <summary>
        /// This function retrieves information about modes and paths (the source used by that target) that are stored in the persistence database.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd319077(v=vs.85).aspx
        /// </summary>
        [DllImport("User32.dll")]
        private static extern StatusCode QueryDisplayConfig(QueryDisplayFlags flags,
            ref int numPathArrayElements, [Out] DisplayConfigPathInfo[] pathInfoArray,
            ref int modeInfoArrayElements, [Out] DisplayConfigModeInfo[] modeInfoArray,
            IntPtr topologyId = new IntPtr());

        /// <summary>
        /// This function retrieves information about modes and paths (the source used by that target) that are stored in the persistence database.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd319077(v=vs.85).aspx
        /// </summary>
        [DllImport("User32.dll")]
        private static extern StatusCode QueryDisplayConfig(QueryDisplayFlags flags,
                                                    ref int numPathArrayElements, [Out] DisplayConfigPathInfo[] pathInfoArray,
                                                    ref int modeInfoArrayElements, [Out] DisplayConfigModeInfo[] modeInfoArray,
                                                    out DisplayConfigTopologyId topologyId);

        /// <summary>
        /// set the display multi-display mode
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern long SetDisplayConfig(uint numPathArrayElements, IntPtr pathArray, uint numModeArrayElements, IntPtr modeArray, uint flags);

        /// <summary>
        /// SetDisplayConfig flag that applies the change right away. The topology bit is ORed into
        /// the same flags argument, so Extend gives 0x80 | 0x04 = 0x84.
        /// </summary>
        private const uint SDC_APPLY = 0x00000080;




        /// <summary>
        /// Returns a real topology only for DatabaseCurrent. With any other flags the topology is
        /// never requested and Zero comes back. Throws if either Win32 call does not return
        /// Success.
        /// </summary>
        public static DisplayConfigTopologyId GetCurrentMonitorMode(QueryDisplayFlags pathType = QueryDisplayFlags.DatabaseCurrent)
        {
            var topologyId = DisplayConfigTopologyId.Zero;

            int numPathArrayElements;
            int numModeInfoArrayElements;
            // Sizes are fetched first so both arrays are allocated at the lengths Windows expects.
            // If the configuration changes before the query, the query returns InSufficientBuffer,
            // and this method throws rather than retrying.
            var statusCode = GetDisplayConfigBufferSizes(pathType, out numPathArrayElements, out numModeInfoArrayElements);
            if (statusCode != StatusCode.Success)
            {
                throw new Exception(string.Format("GetDisplayConfigBufferSizesFailed() failed. Status: {0}", statusCode));
            }

            var pathInfoArray = new DisplayConfigPathInfo[numPathArrayElements];
            var modeInfoArray = new DisplayConfigModeInfo[numModeInfoArrayElements];
            // Windows fills the topology only with DatabaseCurrent. Other flags must pass a null
            // pointer, so two overloads are declared and picked here.
            statusCode = (pathType == QueryDisplayFlags.DatabaseCurrent) ?
            QueryDisplayConfig(pathType, ref numPathArrayElements, pathInfoArray, ref numModeInfoArrayElements, modeInfoArray, out topologyId) :
            QueryDisplayConfig(pathType, ref numPathArrayElements, pathInfoArray, ref numModeInfoArrayElements, modeInfoArray, (IntPtr)0);
            if (statusCode != StatusCode.Success)
            {
                throw new Exception(string.Format("QueryDisplayConfig() failed. Status: {0}", statusCode));
            }


            // The path and mode arrays are filled but discarded. Only the topology leaves this
            // method.
            return topologyId;
        }




        /// <summary>
        /// Maps 0 to Internal, 1 to Clone, 2 to Extend and 3 to External, and any other value falls
        /// back to Internal. Exactly one topology bit is ever set, as Windows requires.
        /// </summary>
        public static bool SetMonitorMode(int type)
        {
            uint changeType;
            switch (type)
            {
                case 0:
                    //Internal
                    changeType = SDC_APPLY | (uint)DisplayConfigTopologyId.Internal;
                    break;
                case 1:
                    //Clone
                    changeType = SDC_APPLY | (uint)DisplayConfigTopologyId.Clone;
                    break;
                case 2:
                    //Extend
                    changeType = SDC_APPLY | (uint)DisplayConfigTopologyId.Extend;
                    break;
                case 3:
                    //External
                    changeType = SDC_APPLY | (uint)DisplayConfigTopologyId.External;
                    break;
                default:
                    changeType = SDC_APPLY | (uint)DisplayConfigTopologyId.Internal;
                    break;
            }

            // Zero counts with null arrays plus a topology bit let Windows build the paths from
            // its persistence database. The call fails if the database holds no valid
            // configuration for that topology. Only a return of 0 (success) gives true.
            return (int)SetDisplayConfig(0, IntPtr.Zero, 0, IntPtr.Zero, changeType) == 0;


        }



    }
}
