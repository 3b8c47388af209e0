/*
 * Holds one feature's current install state and whether it is requested; a feature starts
 * requested only when it is already installed locally.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    class Feature
    {
        internal FeatureState State;
        internal bool Request;

        internal Feature(FeatureState state)
        {
            this.State = state;
            this.Request = (State == FeatureState.Local);
        }
    }
}
