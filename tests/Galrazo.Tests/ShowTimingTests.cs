/*
 * Checks DMS_Sequence_List.Find. A time matches a slot when from ≤ t < to, and among overlapping
 * slots the first one added wins. NaN matches nothing, and every slot's scene_time runs from 0 to
 * 1.
 */
using Xunit;

public class ShowTimingTests
{
    [Fact]
    public void Sequence_Find_Uses_Half_Open_Ranges_First_Match_And_No_NaN()
    {
        DMS_Sequence_List sequences = new DMS_Sequence_List();
        DMS_Sequence first = sequences.Add(null, 0, 10);
        DMS_Sequence second = sequences.Add(null, 10, 20);
        DMS_Sequence overlapping = sequences.Add(null, 5, 30);

        Assert.Same(first, sequences.Find(0));
        Assert.Same(second, sequences.Find(10));
        Assert.Same(first, sequences.Find(7));
        Assert.Same(overlapping, sequences.Find(20));
        Assert.Null(sequences.Find(30));
        Assert.Null(sequences.Find(double.NaN));
        Assert.Equal(0.0, first.scene_time.time_from);
        Assert.Equal(1.0, first.scene_time.time_to);
    }
}
