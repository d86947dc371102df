/*
 * Contract for one upgrade step: a target Version, used for ordering and gating, and Run.
 */
using System;
using VALSAFEN.Client.Core.DB;
using Database = VALSAFEN.Client.Core.DB.Database;

namespace VALSAFEN.UpgradeMac.UpgradeScripts
{
    internal abstract class UpgradeScript
    {
        public abstract void Run();

        public abstract Version Version
        {
            get;
        }
    }
}
