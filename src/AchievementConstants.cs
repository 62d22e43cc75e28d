/*
 * Defines each achievement as three constants: a string id, the points it is worth, and a count,
 * in the order of the [id ,pt ,ctr] note. The ids run from "0" to "30" with none repeated, but
 * they are not in declaration order. For example, StormySkiesCompleted ("23") sits with its group
 * rather than in numeric order. Every campaign, gold and perfection entry uses a count of 20.
 * Every action entry uses 1, except BoomGoestheDynamite, which uses 20.
 */
using UnityEngine;

/// <summary>
/// Being const, every value here is substituted into the code that uses it when that code is
/// compiled; the class holds no state and no methods.
/// </summary>
internal class AchievementConstants {

    //
    //[id ,pt ,ctr]
    //

    //campaign specific
    public const string SunnySkiesCompleted = "0";
    /// <summary>
    /// In each of the campaign, gold and perfection groups, the first three entries are worth 25
    /// points and the last two, whose ids are "23" or higher, are worth 50.
    /// </summary>
    public const int SunnySkiesCompleted_Points = 25;
    public const int SunnySkiesCompleted_Count = 20;
    
    public const string DuskCompleted = "1";
    public const int DuskCompleted_Points = 25;
    public const int DuskCompleted_Count = 20;
    
    public const string StarlightCompleted = "2";
    public const int StarlightCompleted_Points = 25;
    public const int StarlightCompleted_Count = 20;

    /// <summary>
    /// This id breaks the group's numeric run, because "3" to "22" belong to the gold, perfection
    /// and action groups that follow.
    /// </summary>
    public const string StormySkiesCompleted = "23";
    public const int StormySkiesCompleted_Points = 50;
    public const int StormySkiesCompleted_Count = 20;

    public const string AridWastelandCompleted = "29";
    public const int AridWastelandCompleted_Points = 50;
    public const int AridWastelandCompleted_Count = 20;

    //gold campaign specific
    public const string GoldenSkies = "3";
    public const int GoldenSkies_Points = 25;
    public const int GoldenSkies_Count = 20;
    
    public const string GoldenEvenings = "4";
    public const int GoldenEvenings_Points = 25;
    public const int GoldenEvenings_Count = 20;
    
    public const string GoldenStarlight = "5";
    public const int GoldenStarlight_Points = 25;
    public const int GoldenStarlight_Count = 20;

    public const string GoldenRain = "24";
    public const int GoldenRain_Points = 50;
    public const int GoldenRain_Count = 20;

    public const string GoldenWasteland = "30";
    public const int GoldenWasteland_Points = 50;
    public const int GoldenWasteland_Count = 20;
    
    //perfection specific
    public const string PerfectionistVol_1 = "6";
    public const int PerfectionistVol_1_Points = 25;
    public const int PerfectionistVol_1_Count = 20;
    
    public const string PerfectionistVol_2 = "7";
    public const int PerfectionistVol_2_Points = 25;
    public const int PerfectionistVol_2_Count = 20;
    
    public const string PerfectionistVol_3 = "8";
    public const int PerfectionistVol_3_Points = 25;
    public const int PerfectionistVol_3_Count = 20;

    public const string PerfectionistVol_4 = "25";
    public const int PerfectionistVol_4_Points = 50;
    public const int PerfectionistVol_4_Count = 20;
    
    public const string PerfectionistVol_5 = "28";
    public const int PerfectionistVol_5_Points = 50;
    public const int PerfectionistVol_5_Count = 20;
    
    //action specific
    public const string DoABarrelRoll = "9";
    public const int DoABarrelRoll_Points = 5;
    public const int DoABarrelRoll_Count = 1;
    
    public const string FromDowntown = "10";
    public const int FromDowntown_Points = 15;
    public const int FromDowntown_Count = 1;

    public const string SafeLanding = "11";
    public const int SafeLanding_Points = 15;
    public const int SafeLanding_Count = 1;
    
    public const string BoomGoestheDynamite = "12";
    public const int BoomGoestheDynamite_Points = 15;
    /// <summary>
    /// Unlike the other action entries, this one has a count of 20 rather than 1.
    /// </summary>
    public const int BoomGoestheDynamite_Count = 20;
    
    public const string PracticeMakesPerfect = "13";
    public const int PracticeMakesPerfect_Points = 10;
    public const int PracticeMakesPerfect_Count = 1;
    
    public const string PunchitChewy = "14";
    public const int PunchitChewy_Points = 10;
    public const int PunchitChewy_Count = 1;
    
    public const string MarathonMan = "15";
    public const int MarathonMan_Points = 10;
    public const int MarathonMan_Count = 1;

    public const string Weightless = "16";
    public const int Weightless_Points = 10;
    public const int Weightless_Count = 1;

    public const string SpeedDemon = "17";
    /// <summary>
    /// SpeedDemon and TheySeeMeRollin carry the highest action points, 50; the lowest, 5, go to
    /// DoABarrelRoll, TopoftheClass and NailedIt.
    /// </summary>
    public const int SpeedDemon_Points = 50;
    public const int SpeedDemon_Count = 1;

    public const string ControlledDetonation = "18";
    public const int ControlledDetonation_Points = 25;
    public const int ControlledDetonation_Count = 1;

    public const string HangTen = "19";
    public const int HangTen_Points = 10;
    public const int HangTen_Count = 1;

    public const string WreckingCrew = "20";
    public const int WreckingCrew_Points = 10;
    public const int WreckingCrew_Count = 1;
    
    public const string TopoftheClass = "21";
    public const int TopoftheClass_Points = 5;
    public const int TopoftheClass_Count = 1;
    
    public const string NailedIt = "22";
    public const int NailedIt_Points = 5;
    public const int NailedIt_Count = 1;

    public const string EpicSlide = "26";
    public const int EpicSlide_Points = 25;
    public const int EpicSlide_Count = 1;

    public const string TheySeeMeRollin = "27";
    public const int TheySeeMeRollin_Points = 50;
    public const int TheySeeMeRollin_Count = 1;
}
