/*
 * Shapes for deserializing a health analysis summary, bound to JSON by property name. It holds
 * blood sugar and blood pressure groups with averages and band figures, emotion figures, a diet
 * breakdown, step average, activity levels and medicine counts.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace galratro.domain
{
  public class HealthAnalysis
  {
      public HealthAnalysisBloodSugar bg_ac { get; set; }
      public HealthAnalysisBloodSugar bg_pc { get; set; }
      public HealthAnalysisBloodSugar bg_other { get; set; }
      public HealthAnalysisBloodPressure bp_sys { get; set; }
      public HealthAnalysisBloodPressure bp_dia { get; set; }
      public double emotion_forward { get; set; }
      public double emotion_reverse { get; set; }
      public List<HealthAnalysisDiet> diet { get; set; }
      public double step_avg { get; set; }
      public HealthAnalysisActivity activity_mild { get; set; }
      public HealthAnalysisActivity activity_moderate { get; set; }
      public HealthAnalysisActivity activity_severe { get; set; }
      public HealthAnalysisMedicine medicine_on_time { get; set; }
      public HealthAnalysisMedicine medicine_after_ware { get; set; }
      public HealthAnalysisMedicine medicine_forget { get; set; }
      public HealthAnalysisMedicine medicine_adjust { get; set; }
  }

  /// <summary>
  /// Average plus low, normal and high figures for one blood sugar group; any field absent from the
  /// JSON stays 0.
  /// </summary>
  public class HealthAnalysisBloodSugar
  {
      public double avg { get; set; }
      public double low { get; set; }
      public double normal { get; set; }
      public double high { get; set; }
  }

  /// <summary>
  /// Blood pressure average with normal, mild, moderate and severe figures, used once each for
  /// bp_sys and bp_dia.
  /// </summary>
  public class HealthAnalysisBloodPressure
  {
      public double avg { get; set; }
      public double normal { get; set; }
      public double mild { get; set; }
      public double moderate { get; set; }
      public double severe { get; set; }
  }

  /// <summary>
  /// One diet list entry, pairing a type string with its percent.
  /// </summary>
  public class HealthAnalysisDiet
  {
      public string type { get; set; }
      public double percent { get; set; }
  }

  public class HealthAnalysisMedicine
  {
      public double count { get; set; }
      public double percent { get; set; }
  }

  /// <summary>
  /// Figures for one activity level: a percent and a min value.
  /// </summary>
  public class HealthAnalysisActivity
  {
      public double percent { get; set; }
      public double min { get; set; }
  }
}
