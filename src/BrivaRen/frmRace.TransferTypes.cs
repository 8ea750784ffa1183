/*
 * Holds the data types frmRace uses when moving race data: the TransferMode enum with a
 * TransferRace request record, a holder for formatted time strings, parameter classes for
 * downloads, marked and result data and race uploads, and classes matching a JSON reply.
 * TransferRaceInfo, Race_MarkedParams and Race_ResultParams form an inheritance chain, and each
 * constructor fills its base from the same ListViewItem before reading its own DataRow columns.
 * The NonMarkTime and NonArriveTime flags record whether any of the related time fields came back
 * empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;


namespace BrivaRen
{
  public partial class frmRace : Form
  {
    /// <summary>
    /// The Unix epoch start, written as text, serves as the default for the four time properties of
    /// DownloadRace_Params.
    /// </summary>
    static readonly string DefaultTimeV10 = "1970/01/01 00:00:00.000";
    #region ========Var use========
    /// <summary>
    /// Static, so a single value is shared by every frmRace instance.
    /// </summary>
    public static string _data = null;
    #endregion


#region 傳輸模式
    /// <summary>
    /// Values follow declaration order: None 0, Upload 1, DownloadList 2, DownloadV9 3,
    /// DownloadMarked 4, DownloadResult 5; inserting a member renumbers those after it.
    /// </summary>
    public enum TransferMode
    {
      None = 0,
      Upload,
      DownloadList,
      DownloadV9,
      DownloadMarked,
      DownloadResult
    }
    private class TransferRace
    {
      public TransferMode Mode { get; set; } = TransferMode.None;
      public string RaceCode { get; set; } = string.Empty;
      public bool MarkedList { get; set; } = false;
      public bool ArriveList { get; set; } = false;
    }//End class TransferRace
#endregion

#region 格式化的數據結果
    /// <summary>
    /// 格式化日期的結果
    /// </summary>
    public class TimeFormatResult
    {
      /// <summary>
      /// "-" is the placeholder each formatted time holds until a value is assigned.
      /// </summary>
      public const string DefaultValue = "-";
      public string MarkDeviceTimeV9 { get; set; } = DefaultValue;
      public string MarkReaderTimeV9 { get; set; } = DefaultValue;
      public string MarkDeviceTimeZoneV9 { get; set; } = DefaultValue;
    }//End class TimeFormatResult

    //V9、Result、Marked、List
    
#region V9下載
    public class DownloadRace_Params
    {
      /// <summary>
      /// Only the four time fields have defaults; every other string property here starts as null.
      /// </summary>
      public string MarkDeviceTime { get; set; } = DefaultTimeV10;
      public string MarkReaderTime { get; set; } = DefaultTimeV10;
      public string DeviceArriveTime { get; set; } = DefaultTimeV10;
      public string ClubArriveTime { get; set; } = DefaultTimeV10;
      public string AssociationCode { get; set; }
      public string Sysid { get; set; }
      public string RaceName { get; set; }
      public string LiberDate { get; set; }
      public string LiberTime { get; set; }
      public string LiberCode { get; set; }
      public string Lo { get; set; }
      public string La { get; set; }
      public string nomination { get; set; }
      public string DeviceNo { get; set; }
      public string MarkDeviceTimeZone { get; set; }
      public string LiberSite { get; set; }
      public string RaceCode { get; set; }
      public string SID { get; set; }
      public string username { get; set; }
      public string Season { get; set; }
    }
#endregion
#region 通用比賽訊息
    public class TransferRaceInfo
    {
      public string RaceCode { get; set; } = string.Empty;
      public string LiberCode { get; set; } = string.Empty;
      public string LiberDate { get; set; } = string.Empty;
      public string ClubNo { get; set; } = string.Empty;
      public string LiberName { get; set; } = string.Empty;
      /// <summary>
      /// True when the array is null or any element is null or empty, e.g. ("A", "", "B") gives
      /// true; a call with no arguments gives false because Any on an empty array is false.
      /// </summary>
      public static bool V10_IsNullOrEmptyTime(params string[] strDevTime)
      {
        return (strDevTime == null || strDevTime.Any(string.IsNullOrEmpty));
      }

      public TransferRaceInfo() { }

      /// <summary>
      /// Column layout expected: sub-item 0 club, 2 liber code, 3 liber name, 4 liber date, 7 race
      /// code (passed through ReplaceSP). An item with fewer than eight sub-items throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      public TransferRaceInfo(ListViewItem item)
      {
        RaceCode = function.ReplaceSP(item.SubItems[7].Text);
        LiberCode = item.SubItems[2].Text;
        LiberDate = item.SubItems[4].Text;
        ClubNo = item.SubItems[0].Text;
        LiberName = item.SubItems[3].Text;
      }
    }
#endregion

#region 標記的參數
    public class Race_MarkedParams : TransferRaceInfo
    {
      public string DeviceNo { get; set; } = string.Empty;
      public string MarkDeviceTime { get; set; } = string.Empty;
      public string MarkDeviceTimeZone { get; set; } = string.Empty;
      public string MarkReaderTime { get; set; } = string.Empty;
      public bool NonMarkTime { get; set; }
      public Race_MarkedParams() { }

      /// <summary>
      /// The row must contain the named columns or the indexer throws ArgumentException; DBNull
      /// values turn into "" through ToString.
      /// </summary>
      public Race_MarkedParams(ListViewItem item, DataRow row) : base(item)
      {
        DeviceNo = row["DeviceNo"].ToString();
        MarkDeviceTimeZone = row["MarkDeviceTimeZone"].ToString();
        MarkDeviceTime = row["MarkDeviceTime"].ToString();
        MarkReaderTime = row["MarkReaderTime"].ToString();
        // Because DBNull becomes "", a null database value in any of the four columns also sets
        // NonMarkTime.
        NonMarkTime = V10_IsNullOrEmptyTime(row["DeviceNo"].ToString(),
          row["MarkDeviceTime"].ToString(),
          row["MarkDeviceTimeZone"].ToString(),
          row["MarkReaderTime"].ToString());
      }
    }//End class Race_MarkedParams
#endregion

#region 歸巢的參數
    public class Race_ResultParams : Race_MarkedParams
    {
      public bool NonArriveTime { get; set; }
      public string LiberTime { get; set; } = string.Empty;
      public string DeviceArriveTime { get; set; } = string.Empty;
      public string ClubArriveTime { get; set; } = string.Empty;
      /// <summary>
      /// Requires both item and row, since there is no parameterless constructor; every mark field
      /// is filled by the base constructor first.
      /// </summary>
      public Race_ResultParams(ListViewItem item, DataRow row) : base(item, row)
      {
        // Date from sub-item 4 and time from sub-item 5 are joined with one space, so "D" and "T"
        // give "D T".
        LiberTime = $@"{item.SubItems[4].Text} {item.SubItems[5].Text}";
        DeviceArriveTime = row["DeviceArriveTime"].ToString();
        ClubArriveTime = row["ClubArriveTime"].ToString();
        // Only the two arrival columns decide this flag; NonMarkTime from the base stays
        // independent.
        NonArriveTime = V10_IsNullOrEmptyTime(row["DeviceArriveTime"].ToString(), row["ClubArriveTime"].ToString());
      }
    }//End class Race_ResultParams
#endregion

    #region 上傳比賽的參照
    
    public class Race_Params
    {
      /// <summary>
      /// Maximum lengths per property name (RaceCode 8, RaceName 20, LiberCode 4); nothing in this
      /// class applies them, so callers must check values against them.
      /// </summary>
      public static readonly Dictionary<string, int> V10LengthRules = new Dictionary<string, int>
      {
        //key : Column, value : MAX Counter
        { "RaceCode", 8 }, { "RaceName", 20 }, { "LiberCode", 4 }
      };
      public string RaceCode { get; set; }
      public string RaceName { get; set; }
      public string LiberCode { get; set; }
      public string LiberTime { get; set; }
      public string Lo { get; set; }
      public string La { get; set; }
      public string nomination { get; set; }
    }
    #endregion

#endregion

    #region Transfer JSON
    //JSON To C# Class
    public class JSONFormat
    {
      /// <summary>
      /// Json.NET matches JSON property names to these properties case-insensitively when
      /// deserializing, so "raceCode" here also binds a "RaceCode" key.
      /// </summary>
      public JSONData result { get; set; }
    }
    public class JSONData
    {
      public string raceCode { get; set; }
      public string RaceName { get; set; }
      public string LiberCode { get; set; }
      /// <summary>
      /// Declared as long, so the JSON value must be an integer or a string that converts to one,
      /// otherwise deserialization fails.
      /// </summary>
      public long LiberTime { get; set; }
      public string LiberName { get; set; }
      public string LiberLon { get; set; }
      public string LiberLat { get; set; }
      public string AssocCode { get; set; }
      public string ClubCode { get; set; }
    }
    #endregion
  }
}
