// Stand-in for the Steamworks API Steam Input calls (a Steam client with Steam Input): not the
// real client. The controllers are the host's virtual pads in SteamClient; every connected pad
// reports as an Xbox One controller with the game's digital actions on fixed buttons.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamController
    {
        private static bool initialized;

        // Handle value = index + 1, so every name keeps one non-zero handle for the whole run.
        private static readonly List<string> actionSetNames = new List<string>();
        private static readonly List<string> digitalActionNames = new List<string>();
        private static readonly List<string> analogActionNames = new List<string>();

        public static bool Init()
        {
            initialized = SteamClient.running && SteamClient.loggedOn;
            return initialized;
        }

        public static bool Shutdown()
        {
            initialized = false;
            return true;
        }

        /// <summary>
        /// Empty here. In Steam Input this call refreshes the controller state, but this stub reads
        /// each pad's held actions and sticks live from SteamClient, so skipping it changes
        /// nothing.
        /// </summary>
        public static void RunFrame()
        {
        }

        // Fills handlesOut with the connected pads in connection order; returns how many it wrote.
        // Reports none until Init succeeded, or while the client is not running.
        public static int GetConnectedControllers(ControllerHandle_t[] handlesOut)
        {
            if (handlesOut == null || !IsActive())
            {
                return 0;
            }
            IList<int> order = SteamClient.ConnectionOrder;
            int count = Math.Min(order.Count, handlesOut.Length);
            for (int i = 0; i < count; i++)
            {
                handlesOut[i] = new ControllerHandle_t((ulong)order[i]);
            }
            return count;
        }

        public static ControllerActionSetHandle_t GetActionSetHandle(string name)
        {
            return new ControllerActionSetHandle_t(HandleFor(actionSetNames, name));
        }

        public static void ActivateActionSet(ControllerHandle_t c, ControllerActionSetHandle_t set)
        {
            SteamClient.Pad pad = SteamClient.Find(c);
            if (pad != null)
            {
                pad.actionSet = set;
            }
        }

        public static ControllerActionSetHandle_t GetCurrentActionSet(ControllerHandle_t c)
        {
            SteamClient.Pad pad = SteamClient.Find(c);
            return pad != null ? pad.actionSet : new ControllerActionSetHandle_t(0);
        }

        public static ControllerDigitalActionHandle_t GetDigitalActionHandle(string name)
        {
            return new ControllerDigitalActionHandle_t(HandleFor(digitalActionNames, name));
        }

        public static ControllerDigitalActionData_t GetDigitalActionData(ControllerHandle_t c, ControllerDigitalActionHandle_t action)
        {
            ControllerDigitalActionData_t data = new ControllerDigitalActionData_t();
            SteamClient.Pad pad = LivePad(c);
            if (pad != null)
            {
                // bActive is set for any live pad, in GetAnalogActionData too, even for an unknown
                // action or one outside the activated set. Steam Input reports an action active
                // only when the active action set has it.
                data.bActive = 1;
                string name = NameFor(digitalActionNames, action.m_ControllerDigitalActionHandle);
                if (name != null && pad.held.Contains(name))
                {
                    data.bState = 1;
                }
            }
            return data;
        }

        public static ControllerAnalogActionHandle_t GetAnalogActionHandle(string name)
        {
            return new ControllerAnalogActionHandle_t(HandleFor(analogActionNames, name));
        }

        public static ControllerAnalogActionData_t GetAnalogActionData(ControllerHandle_t c, ControllerAnalogActionHandle_t action)
        {
            ControllerAnalogActionData_t data = new ControllerAnalogActionData_t();
            SteamClient.Pad pad = LivePad(c);
            if (pad != null)
            {
                data.bActive = 1;
                string name = NameFor(analogActionNames, action.m_ControllerAnalogActionHandle);
                float[] value;
                if (name != null && pad.analog.TryGetValue(name, out value))
                {
                    data.x = value[0];
                    data.y = value[1];
                }
            }
            return data;
        }

        // Puts the button bound to the action in originsOut[0] and returns 1; returns 0 for an
        // unknown action or a pad that is not connected.
        public static int GetDigitalActionOrigins(ControllerHandle_t c, ControllerActionSetHandle_t set, ControllerDigitalActionHandle_t action, EControllerActionOrigin[] originsOut)
        {
            // The set argument is ignored and at most one origin comes back, from a fixed table
            // keyed by action name. Steam Input returns every button that the player's binding in
            // that set assigns.
            if (originsOut == null || originsOut.Length == 0 || LivePad(c) == null)
            {
                return 0;
            }
            EControllerActionOrigin origin = OriginFor(NameFor(digitalActionNames, action.m_ControllerDigitalActionHandle));
            if (origin == EControllerActionOrigin.k_EControllerActionOrigin_None)
            {
                return 0;
            }
            originsOut[0] = origin;
            return 1;
        }

        public static string GetStringForActionOrigin(EControllerActionOrigin origin)
        {
            switch (origin)
            {
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_A:
                    return "A Button";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_B:
                    return "B Button";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_X:
                    return "X Button";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_Y:
                    return "Y Button";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_LeftBumper:
                    return "Left Bumper";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_RightBumper:
                    return "Right Bumper";
                case EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_Menu:
                    return "Menu Button";
                default:
                    return "None";
            }
        }

        public static ESteamInputType GetInputTypeForHandle(ControllerHandle_t c)
        {
            return LivePad(c) != null ? ESteamInputType.k_ESteamInputType_XBoxOneController : ESteamInputType.k_ESteamInputType_Unknown;
        }

        public static void SetLEDColor(ControllerHandle_t c, byte r, byte g, byte b, uint flags)
        {
            // flags is ignored, so a request to restore the user's default colour still stores r,
            // g, b, which Steam Input would not do.
            SteamClient.Pad pad = SteamClient.Find(c);
            if (pad != null)
            {
                pad.hasLed = true;
                pad.ledR = r;
                pad.ledG = g;
                pad.ledB = b;
            }
        }

        // The virtual pads have no motors; a rumble changes nothing.
        public static void TriggerVibration(ControllerHandle_t c, ushort left, ushort right)
        {
        }

        private static bool IsActive()
        {
            return initialized && SteamClient.running;
        }

        // The pad behind the handle when Steam Input is on and the pad is connected, else null.
        private static SteamClient.Pad LivePad(ControllerHandle_t c)
        {
            if (!IsActive())
            {
                return null;
            }
            SteamClient.Pad pad = SteamClient.Find(c);
            return pad != null && pad.connected ? pad : null;
        }

        private static EControllerActionOrigin OriginFor(string action)
        {
            switch (action)
            {
                case "jump":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_A;
                case "attack_3":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_B;
                case "attack_1":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_X;
                case "attack_2":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_Y;
                case "left_smash":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_LeftBumper;
                case "right_smash":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_RightBumper;
                case "pause_menu":
                    return EControllerActionOrigin.k_EControllerActionOrigin_XBoxOne_Menu;
                default:
                    return EControllerActionOrigin.k_EControllerActionOrigin_None;
            }
        }

        private static ulong HandleFor(List<string> names, string name)
        {
            if (name == null)
            {
                return 0;
            }
            int index = names.IndexOf(name);
            if (index < 0)
            {
                names.Add(name);
                index = names.Count - 1;
            }
            return (ulong)(index + 1);
        }

        private static string NameFor(List<string> names, ulong handle)
        {
            if (handle < 1 || handle > (ulong)names.Count)
            {
                return null;
            }
            return names[(int)handle - 1];
        }
    }
}
