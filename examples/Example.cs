/*
 * Builds a ResultTransfer for the tire id in the first argument, adds one result in each of
 * regions 0 and 1, saves it as JSON to the file path in the second argument, then reads it back
 * and prints it.
 */
#:project ../src/ResultsLib.csproj
using ResultsLib;

// Usage: dotnet run examples/Example.cs TIRE_ID FILE
var transfer = new ResultTransfer { m_tire_id = args[0] };
transfer.AddResult(0, new TransferProcessingResult {
    m_name = "tread runout", m_magnitude = 0.42, m_region_index = 0, m_region_name = "tread",
    m_harmonics = new[] { new Harmonic { magnitude = 0.3, angle = 45, harmonic_num = 1 } } });
transfer.AddResult(1, new TransferProcessingResult {
    m_name = "sidewall bulge", m_magnitude = 0.1, m_region_index = 1, m_region_name = "sidewall" });
transfer.Serialize(args[1]);
// Deserialize returns a new object, so the printed JSON comes from the file rather than from
// transfer.
var read = transfer.Deserialize(File.ReadAllText(args[1]));
Console.WriteLine(read.Serialize());
