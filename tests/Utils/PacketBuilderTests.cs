/*
 * Checks the bytes of the command packages built by AnalogUtilPIC, GeneralFunctionsUtilPIC and
 * LEDUtilPIC. Most checks compare a package's leading bytes through Head.
 */
using System.Linq;
using QuavaVex.Utils;
using Xunit;

public class PacketBuilderTests
{
    /// <summary>
    /// Takes the first count bytes, so a test checks only the part of a package it cares about.
    /// </summary>
    private static byte[] Head(byte[] package, int count) => package.Take(count).ToArray();

    [Fact]
    public void AnalogPackagesPutCommandPinAndBigEndianValuesIntoSixtyFourBytes()
    {
        // Each 16-bit value is written high byte first: 800 gives 03 20, 0x1234 gives 12 34, 1000
        // gives 03 E8 and 5 gives 00 05, and true becomes 1.
        var package = AnalogUtilPIC.CreateSetCalibrationsAndDeadzonesDataPackage(2, 800, 0x1234, 1000, 5, true);

        Assert.Equal(64, package.Length);
        Assert.Equal(new byte[] { 0x02, 0x30, 0x0D, 2, 0x03, 0x20, 0x12, 0x34, 0x03, 0xE8, 0x00, 0x05, 1, 0 }, Head(package, 14));
        Assert.Equal(new byte[] { 0x02, 0x31, 0x10, 0x03, 0 }, Head(AnalogUtilPIC.CreateGetAnalogInputsDataPackage(), 5));
        Assert.Equal(new byte[] { 0x02, 0x31, 0x0F, 1, 0 }, Head(AnalogUtilPIC.CreateGetResponseCurveValuesDataPackage(1), 5));
    }

    [Fact]
    public void AnalogModeIsOneIndexedWhileTheOtherCommandsTakePinZero()
    {
        // The analog-mode request refuses pin 0 by returning null, while calibration requests
        // accept pin 0 and refuse -1.
        Assert.Null(AnalogUtilPIC.CreateGetAnalogmodeDataPackage(0));
        Assert.Equal(new byte[] { 0x02, 0x30, 0x06, 1, 3 }, Head(AnalogUtilPIC.CreateSetAnalogDataPackage(1, 3), 5));
        Assert.NotNull(AnalogUtilPIC.CreateGetCalibrationMaxDataPackage(0));
        Assert.Null(AnalogUtilPIC.CreateGetCalibrationMaxDataPackage(-1));
    }

    [Fact]
    public void EachSingleSetPackageUsesTheSettingByteOfItsGetPackage()
    {
        // Byte 2 of each single-value set package equals byte 2 of the matching get package.
        Assert.Equal(AnalogUtilPIC.CreateGetCalibrationMaxDataPackage(1)[2], AnalogUtilPIC.CreateSetCalibrationMaxDataPackage(1, 5)[2]);
        Assert.Equal(AnalogUtilPIC.CreateGetCalibrationMinDataPackage(1)[2], AnalogUtilPIC.CreateSetCalibrationMinDataPackage(1, 5)[2]);
        Assert.Equal(AnalogUtilPIC.CreateGetDeadzoneMaxDataPackage(1)[2], AnalogUtilPIC.CreateSetDeadzoneMaxDataPackage(1, 5)[2]);
        Assert.Equal(AnalogUtilPIC.CreateGetDeadzoneMinDataPackage(1)[2], AnalogUtilPIC.CreateSetDeadzoneMinDataPackage(1, 5)[2]);
    }

    [Fact]
    public void ResponseCurveValuesAreClampedAndTheEndpointsPinned()
    {
        // The two values after the index are clamped to 0..100. At index 5 both come out as 100,
        // and at index 0 both come out as 0, whatever was passed.
        Assert.Equal(new byte[] { 0x02, 0x30, 0x0F, 0, 5, 100, 100 }, Head(AnalogUtilPIC.CreateSetResponseCurveValueDataPackage(0, 5, 120, 40), 7));
        Assert.Equal(new byte[] { 0x02, 0x30, 0x0F, 0, 0, 0, 0 }, Head(AnalogUtilPIC.CreateSetResponseCurveValueDataPackage(0, 0, -3, 60), 7));
        Assert.Equal(new byte[] { 0x02, 0x30, 0x0F, 2, 3, 70, 100 }, Head(AnalogUtilPIC.CreateSetResponseCurveValueDataPackage(2, 3, 70, 130), 7));
    }

    [Fact]
    public void GeneralAndLedPackages()
    {
        Assert.Equal(new byte[] { 0x02, 0x06, 0 }, Head(GeneralFunctionsUtilPIC.SaveAllSettingsDataPackage(), 3));
        // Both builders give the same 64 bytes.
        Assert.Equal(Head(AnalogUtilPIC.CreateGetPeripheralConnectionStateDataPackage(), 64), GeneralFunctionsUtilPIC.GetPeripheralAttatchmentStateDataPacakge());
        Assert.Equal(new byte[] { 0x02, 0x66, 7 }, Head(GeneralFunctionsUtilPIC.SetFactoryDefaults(7), 3));
        // Alpha is dropped, and red, green and blue follow in that order.
        Assert.Equal(new byte[] { 2, 0x12, 5, 10, 20, 30, 0 }, Head(LEDUtilPIC.CreateSetRGBDataPackage(System.Drawing.Color.FromArgb(40, 10, 20, 30)), 7));
        Assert.Equal(new byte[] { 2, 0x13, 6, 5, 0 }, Head(LEDUtilPIC.CreateGetRGBBrightnessDataPackage(), 5));
    }
}
