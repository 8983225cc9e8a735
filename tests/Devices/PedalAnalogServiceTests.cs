using System;
using System.Threading;
using Xunit;

public class PedalAnalogServiceTests
{
    [Fact]
    public void GetAnalogInputsDecodesEveryStageOfEachPin()
    {
        var (standIn, pedal) = Rig.Connect(Rig.NewFolder());
        // A position of 0.5 on the 0 to 4095 raw scale gives 2047. Position 1 gives 4095, and pin
        // 2 stays at its default of 0.
        standIn.positions[0] = 0.5f;
        standIn.positions[1] = 1f;
        // With deadzone max 800, the calibrated 499 becomes 499 × 1000 / 800 = 623.75, and 623 is
        // kept.
        standIn.deadzoneMax[0] = 800;
        standIn.responseCurveActive[0] = true;
        // The six curve points sit at inputs 0, 200, 400, 600, 800 and 1000, and point 3 now maps
        // to 70 %. The value 623 lies between 600, which gives 700, and 800, which gives 800. That
        // yields 700 + 23 × 100 / 200 = 711.5, and 711 is kept; linearizing leaves it unchanged.
        standIn.responseCurve[0, 3] = 70;

        var inputs = pedal.analogService.GetAnalogInputs();

        Assert.Equal(2047, inputs[0].raw);
        Assert.Equal(499, inputs[0].calibrated);
        Assert.Equal(623, inputs[0].deadzone);
        Assert.Equal(711, inputs[0].responseCurve);
        Assert.Equal(711, inputs[0].linearized);
        Assert.Equal(4095, inputs[1].raw);
        Assert.Equal(1000, inputs[1].linearized);
        Assert.Equal(0, inputs[2].raw);
        standIn.Dispose();
    }

    [Fact]
    public void GetAnalogInputsReturnsNullWhileQueuedWorkIsPending()
    {
        var (standIn, pedal) = Rig.Connect(Rig.NewFolder());
        using var release = new ManualResetEventSlim();
        // The queued action blocks the device queue until release is set. This keeps work pending
        // while GetAnalogInputs is called.
        pedal.SafeFileHandleDAO.queue.Enqueue(() => release.Wait());

        // With queued work still pending, GetAnalogInputs returns null at once instead of waiting.
        Assert.Null(pedal.analogService.GetAnalogInputs());
        // The queue must be released before the test ends. Otherwise the blocked action would
        // still be waiting when release is disposed.
        release.Set();
        Rig.WaitFor(() => pedal.SafeFileHandleDAO.IsQueueEmptyAndTasksDone());
        Assert.NotNull(pedal.analogService.GetAnalogInputs());
        standIn.Dispose();
    }

    [Fact]
    public void ReadFlashReadsTheSettingsThePedalSaved()
    {
        var (standIn, pedal) = Rig.Connect(Rig.NewFolder());
        standIn.rgb[2] = 77;
        pedal.generalFunctionsService.SaveAllSettings();

        pedal.analogService.ReadFlash(0, 48);
        // ReadFlash fills flashContents on the device thread, so the test waits until all 48
        // requested bytes have arrived.
        Rig.WaitFor(() => pedal.flashContents.Count == 48);

        Assert.Equal(new byte[] { 0x0F, 0xA0, 0x00, 0x64 }, pedal.flashContents.GetRange(0, 4));
        // The last of the 48 bytes read from address 0 holds the saved rgb[2].
        Assert.Equal(77, pedal.flashContents[47]);
        standIn.Dispose();
    }

    [Fact]
    public void ClutchStateChangesOnlyOnTwoAgreeingReads()
    {
        var (standIn, pedal) = Rig.Connect(Rig.NewFolder());
        Assert.False(pedal.ClutchConnected);

        // One true reading is queued while clutchConnected is still false for any other read. The
        // reads disagree, so the state does not change.
        standIn.clutchReadings.Enqueue(true);
        pedal.analogService.GetPeripheralConnectionState();
        Rig.WaitFor(() => pedal.SafeFileHandleDAO.IsQueueEmptyAndTasksDone());
        Assert.False(pedal.ClutchConnected);

        standIn.clutchConnected = true;
        pedal.analogService.GetPeripheralConnectionState();
        // Once every read reports true, the readings agree and ClutchConnected flips. This happens
        // on the device thread, hence the wait.
        Rig.WaitFor(() => pedal.ClutchConnected);
        standIn.Dispose();
    }
}
