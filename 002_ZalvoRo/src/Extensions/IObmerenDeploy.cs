/*
 * Contract for a deployable component: deploy (optionally downloading), check and load assemblies
 * from a path, clean up, and report state and platform-specific error messages.
 */
using System;
using System.Reflection;

namespace ZalvoRo.Extensions
{
    internal interface IObmerenDeploy
    {
        Assembly Assembly { get; }

        string ActualPath { get; }

        bool IsDeployed { get; }

        void CheckAssemblies(string path);

        void Cleanup();

        void Deploy();

        void Deploy(bool download);

        string GetPlatformSpecificErrorMessage(Exception e);

        void LoadAssemblies(string path);
    }
}
