/*
 * Checks that BaseData turns CSV text from a dictionary into its static tables: LocalInit fills
 * LocalData, LoadingTipDataText and JournalDataText, and InputData splits rows between SafeData
 * and InputDataList.
 */
using System.Collections.Generic;
using Master;
using Xunit;

public class BaseDataTests
{
    [Fact]
    public void LocalInit_SkipsHeader_UnescapesCells_NeedsFinalNewline_AndKeepsTips()
    {
        BaseData.LocalData.Clear();
        BaseData.JournalDataText.Clear();
        BaseData.LoadingTipDataText.Clear();
        // Row 3 ends the text without a newline and is expected to be dropped. Row 2, of type 2,
        // is expected in LocalData and also, as the same object, among the loading tips.
        var info = new Dictionary<string, string>
        {
            ["LocalData"] = "index,type,ko,en\n1,1,a&&b,one\\ntwo\n2,2,tip,tip\n3,1,lost,lost",
            ["JournalDataText"] = "index,type,ko,en\n7,0,j&&1,j\\n2\n",
        };

        BaseData.LocalInit(ref info);

        Assert.Equal(new[] { 1, 2 }, BaseData.LocalData.Keys);
        Assert.Equal(new[] { "a,b", "one\ntwo" }, BaseData.LocalData[1].text);
        Assert.Same(BaseData.LocalData[2], Assert.Single(BaseData.LoadingTipDataText));
        Assert.Equal(new[] { "j,1", "j\n2" }, BaseData.JournalDataText[7].text);
    }

    [Fact]
    public void InputData_KeepsLowIndicesInSafeDataAndTheRestAsText()
    {
        BaseData.InputDataList.Clear();
        var info = new Dictionary<string, string> { ["InputData"] = "index,value\n3,42\n21,text\n" };

        BaseData.InputData(ref info);

        Assert.Equal(42, SafeData.GetSafeMatch(3));
        Assert.Equal("text", BaseData.InputDataList[21]);
        Assert.False(BaseData.InputDataList.ContainsKey(3));
    }
}
