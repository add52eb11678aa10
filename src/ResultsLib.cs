/*
 * Defines JSON-serializable containers that group processing results into three lists and write
 * them out as text or to a file. Each result carries a value, waveform, limits, sensor and region
 * data, and harmonics. Callers create a ResultTransfer, whose constructor prepares empty lists.
 * They add results to a chosen list with AddResult, then call Serialize. InitializeForNewResults
 * empties the lists so the same object can be reused.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ResultsLib
{
    /// <summary>
    /// With OptIn, only members marked JsonProperty are written or read, so a new field appears in
    /// the JSON only if it gets the attribute.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TransferProcessingResult
    {
        [JsonProperty] public string m_name;
        [JsonProperty] public double m_magnitude;
        [JsonProperty] public float[] m_waveform;
        [JsonProperty] public double m_nominal;
        [JsonProperty] public double m_x_location; 
        [JsonProperty] public double m_y_location;
        [JsonProperty] public int m_sensor_number;
        [JsonProperty] public string m_sensor_position;
        [JsonProperty] public string m_type;
        [JsonProperty] public double m_limit_1_high;
        [JsonProperty] public double m_limit_2_high;
        [JsonProperty] public double m_limit_1_low;
        [JsonProperty] public double m_limit_2_low;
        [JsonProperty] public int m_region_index; // this is where the serialzed number comes from in JSON
        [JsonProperty] public string m_region_name;
        [JsonProperty] public Harmonic[] m_harmonics;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ResultTransfer {
        /// <summary>
        /// Although private, this field is marked, so the creation time still goes into the JSON.
        /// It is set from the local clock.
        /// </summary>
        [JsonProperty] private DateTime m_creation_time;
        [JsonProperty] public string m_tire_id;
        // for now [0]=tread [1]=sidewall [2]=innerliner
        [JsonProperty] public List<TransferProcessingResult>[] m_results = new List<TransferProcessingResult>[3];

        public ResultTransfer () {
            InitializeForNewResults();
        }
        /// <summary>
        /// The index selects one of the three lists, and any value outside 0 to 2 throws
        /// IndexOutOfRangeException. Locking on the array keeps concurrent adds from corrupting a
        /// List.
        /// </summary>
        public void AddResult(int index, TransferProcessingResult result) {
            lock (m_results) {
                m_results[index].Add(result);
            }
        }
        /// <summary>
        /// Slots that are null get fresh lists, which is how the constructor fills the new array.
        /// Lists that already exist are cleared rather than replaced.
        /// </summary>
        public void InitializeForNewResults() {
            for (int ii = 0; ii < m_results.Length; ++ii)
            {
                if (m_results[ii] == null) {
                    m_results[ii] = new List<TransferProcessingResult>();
                }
                else {
                    m_results[ii].Clear();
                }
            }
            m_creation_time = DateTime.Now;
        }
        public string Serialize() {
            return JsonConvert.SerializeObject(this);
        }

        public void Serialize(string file_path) {
            File.WriteAllText(file_path, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Builds and returns a new object from the JSON and leaves the instance it is called on
        /// unchanged.
        /// </summary>
        public ResultTransfer Deserialize(string results) {
            return JsonConvert.DeserializeObject<ResultTransfer>(results);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public struct Harmonic {
        [JsonProperty] public double magnitude;
        [JsonProperty] public double angle;
        [JsonProperty] public int harmonic_num;
    }
}
