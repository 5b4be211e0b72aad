/*
 * Enumerations shared by the APSM code: index sets for device parameters and radio channels, the
 * firmware update states that drive the updater window, the type tag stored in backup files, and
 * the outcomes of recovering a backup.
 */
namespace Norremex.APSM.Struct
{
    /// <summary>
    /// Values run consecutively from 0, so Length equals the number of members before it, 51 here
    /// (PowerOffEnable is 0 and ChNumber_PanReset is 50).
    /// </summary>
    public enum Param : int
    {
        PowerOffEnable = 0,
        PowerOffTime,
        ReceiverType,
        BindingType,
        FlightMode1,
        FlightMode3,
        SmartMode1,
        SmartMode2,
        Aileron_Dir,
        Elevator_Dir,
        Throttle_Dir,
        Rudder_Dir,
        p,
        q,
        r,
        phi,
        theta,
        psi,
        altitude,
        GPS_Stop,
        MultiRotorType,
        MagneticDeclination,
        Ant_X,
        Ant_Y,
        Ant_Z,
        BatteryCell,
        LPLevel1_Enable,
        LPLevel1_Voltage,
        LPLevel2_Enable,
        LPLevel2_Voltage,
        OSD_Unit,
        OSD_VideoFormat,
        OSD_ShowPosition,
        OSD_VisionAngle,
        OSD_ScreenHOffSet,
        OSD_ScreenVOffSet,
        OSD_VoltageEnable,
        OSD_VoltageWarning,
        OSD_SatelliteEnable,
        OSD_SatelliteWarning,
        OSD_DistanceEnable,
        OSD_DistanceWarning,
        OSD_HeightEnable,
        OSD_HeightHWarning,
        OSD_HeightLWarning,
        ChNumber_Pan,
        ChNumber_Tilt,
        ChNumber_Roll,
        ChNumber_Shot,
        ChNumber_Surround,
        ChNumber_PanReset,
        Length
    }

    /// <summary>
    /// Numbered from 0 like Param, so Length is 14, one past R14 at 13.
    /// </summary>
    public enum Radio : int
    {
        Aileron = 0,
        Elevator,
        Throttle,
        Rudder,
        FlightMode,
        Home,
        SmartMode,
        LandingGear,
        R9,
        R10,
        R11,
        R12,
        R13,
        R14,
        Length
    }

    /// <summary>
    /// MainWindow sets Updating when an update begins, then Success or Failed when it ends, and
    /// Ready once a device verifies. Its bindings look only at Ready, Updating, Success and Failed.
    /// </summary>
    public enum UpdateState : byte
    {
        Init,
        Ready,
        Updating,
        Success,
        Failed
    }

    /// <summary>
    /// Recorded in byte 3 of a backup file's header.
    /// </summary>
    public enum DataType : byte
    {
        /// <summary>
        /// This is the only member, so its byte value is 0.
        /// </summary>
        Parameter
    }

    /// <summary>
    /// The result of Global.RecoverDatas.
    /// </summary>
    public enum FileRecoveryState
    {
        RecoverySuccess,
        FileFormatFailed,
        UnSupportedDevice,
        UnSupportedVersion,
        DataTypeFailed
    }
}
