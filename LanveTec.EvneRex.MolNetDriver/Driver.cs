using System;
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;
using MoleculeNetwork = LanveTec.EvneRex.CoreChemistry;
namespace LanveTec.EvneRex.MolNetDriver
{

	public class Driver : TPropertyDriver, IDriver
	{
		public CMolNet MolNet;
		public Driver()
		{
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

		void IDriver.About()
		{
			base.About();
		}

		void IDriver.About(IAppAgent a)
		{
			base.About(a);
		}

		IProperties IDriver.Properties()
		{
			return base.Properties();
		}

		string IDriver.Commands()
		{
			return base.Commands();
		}

		void IDriver.UpdateCommand(IAppAgent a, string s, ref bool b1, ref bool b2)
		{
			base.UpdateCommand(a, s, ref b1, ref b2);
		}

		bool IDriver.OnComputePrepare(string s, IAppAgent a, Messager m)
		{
			return base.OnComputePrepare(s, a, m);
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
