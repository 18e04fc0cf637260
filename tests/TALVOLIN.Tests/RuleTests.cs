/*
 * Checks pure conversions on database instance types: license flags to letters, a task's team
 * bitmask in both directions, and record type numbers to labels.
 */
using TALVOLIN.Database.Instances;

namespace TALVOLIN.Tests;

public class RuleTests
{
    /// <summary>
    /// The bits read 1 as A, 2 as B, 4 as C and 8 as D, so 13 = 1 + 4 + 8 gives A C D; zero flags
    /// give an empty string.
    /// </summary>
    [Theory]
    [InlineData(13, "A C D")]
    [InlineData(6, "B C ")]
    [InlineData(2, "B ")]
    [InlineData(0, "")]
    public void LicenseTypesDecodeFromTheirFlags(int flags, string decoded)
    {
        Assert.Equal(decoded, new DrivingLicense(1, flags, DateTime.Today).LicenseTypeTranslated);
        Assert.Equal(decoded, new GunLicenseInstance(1, flags, DateTime.Today).LicenseTypeTranslated);
    }

    [Fact]
    public void TeamNumeratorGoesBothWays()
    {
        var task = new TaskInstance(1, "", "", "", 1, 1, 0, DateTime.Today, false);
        bool[] teams = [true, false, true, true, false, false, false, false, false, true];

        // Team i sets bit i, so teams 0, 2, 3 and 9 give 1 + 4 + 8 + 512 = 525.
        Assert.Equal(1 + 4 + 8 + 512, task.CalculateTeamNumerator(teams));
        Assert.Equal(teams, task.DecalculateTeamNumerator(525));
        Assert.Equal(new bool[10], task.DecalculateTeamNumerator(0));
    }

    [Theory]
    [InlineData(0, "PŘESTUPEK")]
    [InlineData(1, "TRESTNÝ ČIN")]
    [InlineData(2, "VĚZENÍ")]
    [InlineData(3, "")]
    public void RecordTypesGetTheirLabels(int type, string label)
    {
        Assert.Equal(label, new RecordInstance(1, type, DateTime.Today, "", "", "").TranslatedRecordType);
    }
}
