/*
 * Keeps a static table of named routes, each an ordered list of marker points, along with the enum
 * that names every marker point. The routes link the ground-floor centre, the room entries and the
 * stairs to the upstairs rooms. Because the table is static, every instance and caller reads the
 * same lists. Each component also carries one marker type of its own in Order, set per instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarkerPointController : MonoBehaviour
{
    /// <summary>
    /// Keys must be unique, because the collection initializer calls Add and a repeated key throws
    /// when the class is first used. Lists run from start to end; for example GuestCenterToRoom203
    /// goes Center, MidStairs, Stairs, Upstairs, Room201Entry, Room202Entry, Room203. Each
    /// DownFromRoomXEntry route walks the matching guest route backwards and leaves out the
    /// starting entry itself. The lists are mutable and shared, so changing one at runtime changes
    /// it for every reader.
    /// </summary>
    public static Dictionary<String, List<MarkerPointType>> ways = new Dictionary<String, List<MarkerPointType>>()
    {
        { "BetweenToRoom103",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room103 }
        },
        { "BetweenToRoom101",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room101 }
        },
        { "BetweenToRoom102",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room102 }
        },
        { "CenterToRoom102",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.Room102}
        },
        { "CenterToRoom103",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.RoomDownEntry, MarkerPointType.Room103 }
        },
        { "CenterToRoom101",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.RoomDownEntry, MarkerPointType.Room101 }
        },
        { "CenterToRoomUp",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.MidStairs, MarkerPointType.Stairs, MarkerPointType.Upstairs, MarkerPointType.Room201Entry, MarkerPointType.Room202Entry, MarkerPointType.Room203Entry }
        },
        { "GuestCenterToRoom201",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.MidStairs, MarkerPointType.Stairs, MarkerPointType.Upstairs, MarkerPointType.Room201 }
        },
        { "GuestCenterToRoom202",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.MidStairs, MarkerPointType.Stairs, MarkerPointType.Upstairs, MarkerPointType.Room201Entry, MarkerPointType.Room202 }
        },
        { "GuestCenterToRoom203",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.MidStairs, MarkerPointType.Stairs, MarkerPointType.Upstairs, MarkerPointType.Room201Entry, MarkerPointType.Room202Entry, MarkerPointType.Room203 }
        },
        { "DownFromRoom203Entry",
            new List<MarkerPointType>() { MarkerPointType.Room202Entry, MarkerPointType.Room201Entry, MarkerPointType.Upstairs, MarkerPointType.Stairs, MarkerPointType.MidStairs, MarkerPointType.Center }
        },
        { "DownFromRoom202Entry",
            new List<MarkerPointType>() { MarkerPointType.Room201Entry, MarkerPointType.Upstairs, MarkerPointType.Stairs, MarkerPointType.MidStairs, MarkerPointType.Center }
        },
        { "DownFromRoom201Entry",
            new List<MarkerPointType>() { MarkerPointType.Upstairs, MarkerPointType.Stairs, MarkerPointType.MidStairs, MarkerPointType.Center }
        },
        { "DownRoomToCenter",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Center }
        },
        { "UpToRoom201",
            new List<MarkerPointType>() { MarkerPointType.Room202Entry, MarkerPointType.Room201Entry}
        },
        { "UpToRoom203",
            new List<MarkerPointType>() { MarkerPointType.Room202Entry, MarkerPointType.Room203Entry }
        },
        { "FromUpToLeave",
            new List<MarkerPointType>() { MarkerPointType.Upstairs, MarkerPointType.Stairs, MarkerPointType.MidStairs }
        },
        { "ExitRoom201",
            new List<MarkerPointType>() { MarkerPointType.Room201 }
        },
        { "ExitRoom202",
            new List<MarkerPointType>() { MarkerPointType.Room202, MarkerPointType.Room201Entry }
        },
        { "ExitRoom203",
            new List<MarkerPointType>() { MarkerPointType.Room203, MarkerPointType.Room202Entry }
        },
        { "BetweenToRoom103Entry", 
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room103Entry }
        },
        { "BetweenToRoom101Entry",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room101Entry }
        },
        { "BetweenToRoom102Entry",
            new List<MarkerPointType>() { MarkerPointType.RoomDownEntry, MarkerPointType.Room102Entry }
        },
        { "CenterToRoom102Entry",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.Room102Entry}
        },
        { "CenterToRoom103Entry",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.RoomDownEntry, MarkerPointType.Room103Entry }
        },
        { "CenterToRoom101Entry",
            new List<MarkerPointType>() { MarkerPointType.Center, MarkerPointType.RoomDownEntry, MarkerPointType.Room101Entry }
        },
    };

    

    /// <summary>
    /// Unity serializes this public field, so its value comes from the inspector; an unset one is
    /// None, the enum's zero value.
    /// </summary>
    public MarkerPointType Order;



    /// <summary>
    /// Members take implicit integers in declaration order, and Unity stores serialized enum fields
    /// as those integers. Inserting or reordering members therefore shifts what saved Order values
    /// mean, so new members go at the end.
    /// </summary>
    public enum MarkerPointType
    {
        /// <summary>
        /// Zero value, and therefore the default for any unassigned field of this type.
        /// </summary>
        None,
        Baggage,
        Trash,
        Kitchen,
        Table0,
        Table1,
        Table2,
        Upstairs,
        Room101,
        Room102,
        Room103,
        Room201,
        Room202,
        Room203,
        Stairs,
        MidStairs,
        Center,
        Queue1,
        Queue2,
        LeaveScene,
        Table01,
        Table02,
        Table11,
        Table12,
        Table21,
        Table22,
        /// <summary>
        /// Markers in front of the upstairs rooms. CenterToRoomUp passes all three, while the
        /// GuestCenterTo routes end at the room itself.
        /// </summary>
        Room201Entry,
        Room202Entry,
        Room203Entry,
        /// <summary>
        /// Shared entry for the ground-floor rooms: routes from Center to Room101 and Room103 pass
        /// it, while Room102 is reached from Center directly.
        /// </summary>
        RoomDownEntry,
        TableExit01, 
        TableExit02, 
        TableExit21, 
        TableExit22, 
        TableExit12, 
        TableExit11,
        ScaryDishChest,
        /// <summary>
        /// Ground-floor room entries, used only by the routes whose names end in Entry.
        /// </summary>
        Room101Entry,
        Room102Entry,
        Room103Entry
    }
}
