namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <ingroup MachiningDotNet>
    public enum ToolType
    {
        /// <summary>
        /// Machine by the side of the tool.
        /// </summary>
        SideWorking = 0,
        Side = SideWorking,

        /// <summary>
        /// Machine with face of the tool.
        /// </summary>
        FaceWorking = 1
    }
}
