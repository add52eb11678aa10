/*
 * Checks ResultTransfer only through its public members and its JSON output. The region lists must
 * hold results in insertion order, and a region index of 3 must throw. Clearing must empty the
 * existing lists in place and stamp a new creation time. Deserialize must build a separate object
 * and leave the caller as it was.
 */
using Newtonsoft.Json.Linq;
using ResultsLib;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class ResultTransferTests
{
    static TransferProcessingResult Result(string name) => new TransferProcessingResult {
        m_name = name, m_harmonics = new[] { new Harmonic { magnitude = 0.5, angle = 90, harmonic_num = 1 } } };

    /// <summary>
    /// Reads the creation time from the serialized JSON, so these tests depend on Serialize writing
    /// m_creation_time.
    /// </summary>
    static DateTime Created(ResultTransfer t) => (DateTime)JObject.Parse(t.Serialize())["m_creation_time"];

    [Fact]
    public void AddResultGathersByRegion() {
        var t = new ResultTransfer();
        t.AddResult(0, Result("tread"));
        t.AddResult(2, Result("innerliner"));
        t.AddResult(0, Result("tread 2"));
        // Region 1 got nothing, yet it must be an empty list rather than null.
        Assert.Equal(new[] { "tread", "tread 2" }, t.m_results[0].Select(r => r.m_name));
        Assert.Empty(t.m_results[1]);
        Assert.Equal("innerliner", Assert.Single(t.m_results[2]).m_name);
    }

    [Fact]
    public void AddResultRejectsRegionIndexThree() {
        // Only indexes 0 through 2 are valid, since there are three region lists.
        Assert.Throws<IndexOutOfRangeException>(() => new ResultTransfer().AddResult(3, Result("x")));
    }

    [Fact]
    public void InitializeForNewResultsClearsListsInPlaceAndStampsNewTime() {
        var t = new ResultTransfer();
        t.AddResult(1, Result("sidewall"));
        var held = t.m_results[1];
        var before = Created(t);
        // The pause makes sure the new stamp is measurably later than the old one.
        Thread.Sleep(20);
        t.InitializeForNewResults();
        // The same list object must be kept, so any reference a caller holds sees it emptied.
        Assert.Same(held, t.m_results[1]);
        Assert.Empty(held);
        Assert.True(Created(t) > before);
    }

    [Fact]
    public void SerializeWritesOnlyJsonPropertyMembers() {
        var t = new ResultTransfer { m_tire_id = "T1" };
        t.AddResult(0, Result("tread"));
        var json = JObject.Parse(t.Serialize());
        // Property names and their order are compared exactly, so any extra serialized member
        // fails this test.
        Assert.Equal(new[] { "m_creation_time", "m_tire_id", "m_results" }, json.Properties().Select(p => p.Name));
        // m_results serializes as an array of region arrays, each holding result objects.
        var harmonic = (JObject)json["m_results"][0][0]["m_harmonics"][0];
        Assert.Equal(new[] { "magnitude", "angle", "harmonic_num" }, harmonic.Properties().Select(p => p.Name));
        Assert.Equal(90.0, (double)harmonic["angle"]);
    }

    [Fact]
    public void SerializeToFileWritesTheSameJson() {
        var t = new ResultTransfer { m_tire_id = "T1" };
        t.AddResult(2, Result("innerliner"));
        var path = Path.GetTempFileName();
        t.Serialize(path);
        Assert.Equal(t.Serialize(), File.ReadAllText(path));
        File.Delete(path);
    }

    [Fact]
    public void DeserializeReturnsNewObjectAndLeavesCallerUnchanged() {
        var source = new ResultTransfer { m_tire_id = "T2" };
        source.AddResult(1, Result("sidewall"));
        var target = new ResultTransfer { m_tire_id = "T1" };
        var read = target.Deserialize(source.Serialize());
        Assert.Equal(source.Serialize(), read.Serialize());
        Assert.Equal("T1", target.m_tire_id);
        Assert.All(target.m_results, Assert.Empty);
    }

    [Fact]
    public void DeserializeWithoutResultsGivesThreeEmptyLists() {
        // Even with m_results absent, the result must still hold three empty lists.
        var read = new ResultTransfer().Deserialize("{\"m_tire_id\":\"T3\"}");
        Assert.Equal("T3", read.m_tire_id);
        Assert.Equal(3, read.m_results.Length);
        Assert.All(read.m_results, Assert.Empty);
    }
}
