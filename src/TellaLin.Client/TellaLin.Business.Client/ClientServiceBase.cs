using System;
using System.Collections;
using System.Globalization;
using System.IO;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Localization;
using PrilaVia.Utils.Logging;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.Business.Client
{
	/// <summary>
	/// Basewrapper for all business services.
	/// </summary>
	public class ClientServiceBase: ITellaLinService
	{
		#region members

		/// <summary>
		/// Name of the product
		/// </summary>
		protected const string PRODUCT = "Tp";

		/// <summary>
		/// Subfolder with sql scripts for all sub-projects 
		/// </summary>
		protected const string SQL_DIRECTORY = "\\SqlScripts\\";

		#endregion

		#region Methods

		/// <summary>
		/// Parses the <see cref="float"/> version number.
		/// </summary>
		/// <param name="fullVersion">Original full version number</param>
		/// <returns><see cref="float"/> version</returns>
		protected static double ParseVersion(string fullVersion)
		{
			return double.Parse(TruncVersion(fullVersion), NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Trunces the version to only have major minor and revision without build
		/// </summary>
		/// <param name="fullVersion">Origional version</param>
		/// <returns>Trunced version</returns>
		protected static string TruncVersion(string fullVersion)
		{
			// A version without a dot makes the second index throw IndexOutOfRangeException.
			string[] versionParts = fullVersion.Split(new[]{'.'});
			return versionParts[0] + "." + versionParts[1];
		}

		#endregion

		#region properties

		/// <summary>
		/// Returns the startup path of the application 
		/// </summary>
		protected string StartUpPath
		{
			get
			{
				var uri = new Uri(Path.GetDirectoryName(GetType().Assembly.CodeBase.Replace(@"file:///", "").Replace("/", @"\")));
				return uri.LocalPath;
			}
		}

		/// <summary>
		/// Shortcut 
		/// </summary>
		protected ITechLogService LogService
		{
			get
			{
				return IoC.TechLogService;
			}
		}

		private IReadLocalization reader;

		/// <summary>
		/// IReadLocalization IOC Container instance
		/// </summary>
		protected internal IReadLocalization Reader
		{
			get
			{
				// The reader is fetched lazily per assembly name of the concrete type; the setter
				// lets a different reader be injected instead.
				if(reader == null)
				{
					reader = PrilaVia.Utils.Localization.Localization.Singleton.GetReader(this.GetType().Assembly.GetName().Name);
				}
				return reader;
			}
			set
			{
				reader = value;
			}
		}

		/// <summary>
		/// Validates the status of the guid.
		/// </summary>
		/// <param name="guidMustBeEmpty">The Guid for validation</param>
		/// <param name="parameter">Name of the parameter</param>
		protected static void IsEmptyGuid(Guid guidMustBeEmpty, string parameter)
		{
			// Throws unless the guid is empty, for arguments that must not yet carry an identity.
			if (!Guid.Empty.Equals(guidMustBeEmpty))
			{
				throw new ArgumentOutOfRangeException(parameter, parameter + " is not empty.");
			}
		}
		
		/// <summary>
		/// Validates the status of the guid.
		/// </summary>
		/// <param name="guidMustBeFilled">The Guid for validation</param>
		/// <param name="parameter">Name of the parameter</param>
		protected static void IsNotEmptyGuid(Guid guidMustBeFilled, string parameter)
		{
			if (Guid.Empty.Equals(guidMustBeFilled))
			{
				throw new ArgumentOutOfRangeException(parameter, parameter + " must be filled.");
			}
		}

		/// <summary>
		/// Validates the status of the collection
		/// </summary>
		/// <param name="collection">Collection for validation</param>
		/// <param name="parameter">Name of the parameter</param>
		protected static void IsNotEmptyCollection(IList collection, string parameter)
		{
			IsNotNull(collection, parameter);
			if (collection.Count == 0)
			{
				throw new ArgumentOutOfRangeException(parameter, parameter + ".Count == 0");
			}
		}

		/// <summary>
		/// Validates the status of the collection
		/// </summary>
		/// <param name="collection">Collection for validation</param>
		/// <param name="parameter">Name of the parameter</param>
		protected static void IsEmptyCollection(IList collection, string parameter)
		{
			IsNotNull(collection, parameter);
			if (collection.Count != 0)
			{
				throw new ArgumentOutOfRangeException(parameter, parameter + ".Count != 0");
			}
		}

		/// <summary>
		/// Confirm, that an object is not NULL
		/// </summary>
		/// <param name="toTest">object to test</param>
		/// <param name="parameter"> description for exeption, usual the name of the parameter to check</param>
		protected static void IsNotNull(object toTest, string parameter)
		{
			if (toTest == null)
			{
				throw new ArgumentNullException(parameter, parameter + " = null");
			}
		}

		/// <summary>
		/// Confirm, that a string is neither NULL nor empty
		/// </summary>
		/// <param name="toTest"></param>
		/// <param name="parameter"> description for exeption, usual the name of the parameter to check</param>
		protected static void IsNotEmpty(string toTest, string parameter)
		{
			if (toTest == null)
			{
				throw new ArgumentNullException(parameter, parameter + " = null");
			}
			if (toTest.Length == 0)
			{
				throw new ArgumentOutOfRangeException(parameter, parameter + " = ''");
			}
		}
		
		/// <summary>
		/// Check if both objects NOT Equal
		/// </summary>
		/// <param name="one" ></param>
		/// <param name="two"></param>
		/// <param name="parameter">Name of the parameter check</param>
		protected static void Equals(object one, object two, string parameter)
		{
			IsNotNull(one, parameter + " one");
			IsNotNull(two, parameter + " two");

			if (!one.Equals(two))
			{
				// Both values were checked for null above, so the message always shows both texts,
				// e.g. "3 != 4".
				throw new ArgumentOutOfRangeException(parameter, (one != null ? one.ToString() : null) + " != " + (two != null ? two.ToString() : null));
			}
		}

		#endregion
	}
}
