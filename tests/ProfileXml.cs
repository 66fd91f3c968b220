/*
 * Builds profile XML text by plain string concatenation so tests can nest the pieces: Keyboard,
 * Mouse, LoadFile and Pause make actions, which go into List, lists go into Profile, and profiles
 * go into File. File wraps them in a Profiles root with a fixed DEFAULT default profile.
 */
using System.Linq;

/// <summary>
/// Profile files written as the program writes them, for the tests to start from.
/// </summary>
public static class ProfileXml
{
    public static string File(params string[] profiles)
    {
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Profiles><DefaultProfile>DEFAULT</DefaultProfile>" + string.Concat(profiles) + "</Profiles>";
    }

    public static string Profile(string processName, int rotorSensibility, params string[] lists)
    {
        // processName fills both the ProcessName attribute and the Name element.
        return "<Profile ProcessName=\"" + processName + "\"><Name>" + processName + "</Name><RotorSensibility>" + rotorSensibility
            + "</RotorSensibility>" + string.Concat(lists) + "</Profile>";
    }

    public static string List(uint key, bool longPress, string name, params string[] actions)
    {
        // Concatenating the bool gives "True" or "False", the same form Action writes literally.
        return "<EsyTouchActionList EsyTouchKey=\"" + key + "\" IsLongPress=\"" + longPress + "\"><Name>" + name + "</Name>" + string.Concat(actions) + "</EsyTouchActionList>";
    }

    private static string Action(int type, string name, string content)
    {
        // Every action gets key 0 and IsLongPress False. The type code is chosen by each public
        // helper: 1 Keyboard, 2 Mouse, 3 LoadFile, 4 Pause.
        return "<EsyTouchAction EsyTouchKey=\"0\" IsLongPress=\"False\"><EsyTouchActionType>" + type + "</EsyTouchActionType><Name>" + name + "</Name>" + content + "</EsyTouchAction>";
    }

    public static string Keyboard(string name, int pressDuring, params string[] keys)
    {
        // Each key becomes its own element, so keys "A","B" give <Keys>A</Keys><Keys>B</Keys>. The
        // sequenceTime is always 0.
        return Action(1, name, "<lstEvent><KeysSequence><PressKeysDuring>" + pressDuring + "</PressKeysDuring>"
            + string.Concat(keys.Select(k => "<Keys>" + k + "</Keys>")) + "</KeysSequence></lstEvent><sequenceTime>0</sequenceTime>");
    }

    public static string Mouse(string name, int x, int y, string button)
    {
        return Action(2, name, "<X>" + x + "</X><Y>" + y + "</Y><MouseButton>" + button + "</MouseButton>");
    }

    public static string LoadFile(string name, string path)
    {
        return Action(3, name, "<ComplitePathFile>" + path + "</ComplitePathFile>");
    }

    public static string Pause(string name, long ticks)
    {
        return Action(4, name, "<Timeout>" + ticks + "</Timeout>");
    }
}
