/*
 * Sets up a property driver backed by one CMolNet object, created in the constructor and checked
 * with Available() before use. The constructor then adds three MolProperty objects, PKa, LogP and
 * LogS, to the inherited properties collection. Each MolProperty gets this driver and reaches the
 * shared CMolNet through the MolNet field. Every IDriver member is implemented explicitly and
 * forwards to the TPropertyDriver member of the same name.
 */
using System;
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;
using MoleculeNetwork = LanveTec.EvneRex.CoreChemistry;
namespace LanveTec.EvneRex.MolNetDriver
{

	public class Driver : TPropertyDriver, IDriver
	{
		/// <summary>
		/// One instance serves all three properties; each ComputeValue call loads its structure
		/// into it with InitMol.
		/// </summary>
		public CMolNet MolNet;
		public Driver()
		{
            // The "not installed" exception thrown here is not a TargetInvocationException, so it
            // passes the catch unchanged; only a TargetInvocationException from construction or
            // Available() becomes the CoreChemistry message.
            try
            {
                MolNet = new CMolNetClass();
                if (!MolNet.Available())
                    throw new System.Exception("CMolNet is not installed.");
            }
            catch (System.Reflection.TargetInvocationException)
            {
                throw new System.Exception("CoreChemistry is not installed!");
            }
			// create the properties collection
			foreach (string prop in  new string[] {"PKa", "LogP", "LogS"})
				properties.Add(new MolProperty(this, prop, "Molecular " + prop));
		}

		#region IDriver Members
		public string Name
		{
			get
			{
				return "Molecular Networks";
			}
		}

		public string HelpString
		{
			get
			{
				return "LanveTec Molecular Networks Interface";
			}
		}

		/// <summary>
		/// This and the explicit members below add no logic; behaviour comes from the base class.
		/// </summary>
		void IDriver.About()
		{
			base.About();
		}

		void IDriver.About(IAppAgent appAgent)
		{
			base.About(appAgent);
		}

		IProperties IDriver.Properties()
		{
			return base.Properties();
		}

		string IDriver.Commands()
		{
			return base.Commands();
		}

		void IDriver.UpdateCommand(IAppAgent appAgent, string command, ref bool enabled, ref bool isChecked)
		{
			base.UpdateCommand(appAgent, command, ref enabled, ref isChecked);
		}

		bool IDriver.OnComputePrepare(string computeName, IAppAgent appAgent, Messager messager)
		{
			return base.OnComputePrepare(computeName, appAgent, messager);
		}

		bool IDriver.OnCompute()
		{
			return base.OnCompute();
		}

		bool IDriver.OnComputeResults(ref CEXML result)
		{
			return base.OnComputeResults(ref result);
		}

		bool IDriver.OnComputeStop()
		{
			return base.OnComputeStop();
		}
		bool IDriver.CanCompute
		{
			get
			{
				return base.CanCompute;
			}
		}
		#endregion
	}
}
