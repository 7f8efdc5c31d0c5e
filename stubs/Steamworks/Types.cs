// Stand-in for the Steamworks API value types (a Steam client with Steam Input): not the real
// client; only the handles, data structs and enums the game scripts use.
namespace Steamworks
{
    public struct ControllerHandle_t
    {
        public ulong m_ControllerHandle;

        public ControllerHandle_t(ulong value)
        {
            m_ControllerHandle = value;
        }

        public static bool operator ==(ControllerHandle_t a, ControllerHandle_t b)
        {
            return a.m_ControllerHandle == b.m_ControllerHandle;
        }

        public static bool operator !=(ControllerHandle_t a, ControllerHandle_t b)
        {
            return a.m_ControllerHandle != b.m_ControllerHandle;
        }

        public override bool Equals(object obj)
        {
            return obj is ControllerHandle_t && this == (ControllerHandle_t)obj;
        }

        public override int GetHashCode()
        {
            return m_ControllerHandle.GetHashCode();
        }

        public override string ToString()
        {
            return m_ControllerHandle.ToString();
        }
    }

    /// <summary>
    /// Unlike ControllerHandle_t, this and the other action handles here define no == or Equals.
    /// The Steamworks API's handle types all compare by value with these operators.
    /// </summary>
    public struct ControllerActionSetHandle_t
    {
        public ulong m_ControllerActionSetHandle;

        public ControllerActionSetHandle_t(ulong value)
        {
            m_ControllerActionSetHandle = value;
        }
    }

    public struct ControllerDigitalActionHandle_t
    {
        public ulong m_ControllerDigitalActionHandle;

        public ControllerDigitalActionHandle_t(ulong value)
        {
            m_ControllerDigitalActionHandle = value;
        }
    }

    public struct ControllerAnalogActionHandle_t
    {
        public ulong m_ControllerAnalogActionHandle;

        public ControllerAnalogActionHandle_t(ulong value)
        {
            m_ControllerAnalogActionHandle = value;
        }
    }

    public struct ControllerDigitalActionData_t
    {
        public byte bState;
        public byte bActive;
    }

    public struct ControllerAnalogActionData_t
    {
        public float x;
        public float y;
        public byte bActive;
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong value)
        {
            m_SteamID = value;
        }

        public static explicit operator ulong(CSteamID id)
        {
            return id.m_SteamID;
        }
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    // The buttons the stand-in binds the game's digital actions to.
    public enum EControllerActionOrigin
    {
        k_EControllerActionOrigin_None = 0,
        /// <summary>
        /// Numbered 1 to 7 here. In the Steamworks API the Steam Controller's own buttons come
        /// first and the Xbox One origins sit much later, so these numbers do not match the real
        /// ones.
        /// </summary>
        k_EControllerActionOrigin_XBoxOne_A = 1,
        k_EControllerActionOrigin_XBoxOne_B = 2,
        k_EControllerActionOrigin_XBoxOne_X = 3,
        k_EControllerActionOrigin_XBoxOne_Y = 4,
        k_EControllerActionOrigin_XBoxOne_LeftBumper = 5,
        k_EControllerActionOrigin_XBoxOne_RightBumper = 6,
        k_EControllerActionOrigin_XBoxOne_Menu = 7,
    }

    public enum ESteamInputType
    {
        k_ESteamInputType_Unknown = 0,
        k_ESteamInputType_SteamController = 1,
        k_ESteamInputType_XBox360Controller = 2,
        k_ESteamInputType_XBoxOneController = 3,
        k_ESteamInputType_GenericGamepad = 4,
        k_ESteamInputType_PS4Controller = 5,
        k_ESteamInputType_SwitchProController = 10,
        k_ESteamInputType_PS3Controller = 12,
    }
}
