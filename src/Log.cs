/*
 * Keeps the latest value and game time for each string id in a static dictionary; each entry
 * prints as the time to three decimals, then the value.
 */
using System.Collections.Generic;
using UnityEngine;

public struct LogData
{
  public object log;
  public float time;

  public override string ToString()
  {
    return string.Format("{0:F3} : {1}", time, log);
  }
}

public class Log
{
  public static Dictionary<string, LogData> watchLogs = new Dictionary<string, LogData>();
  
  public static void watch(string id, object value)
  {
    if (!watchLogs.ContainsKey(id))
    {
      LogData data = new LogData();
      data.time = Time.time;
      data.log = value;
      watchLogs.Add(id, data);
    }
    else
    {
      LogData data = new LogData();
      data.time = Time.time;
      data.log = value;
      // A repeated id overwrites its entry, so only the newest value is kept.
      watchLogs[id] = data;
    }
  }
}
