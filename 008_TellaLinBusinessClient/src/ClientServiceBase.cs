/*
 * Base class for client services. It gives subclasses a version parser, the assembly's directory,
 * log and localization accessors, and static argument guards. The guards throw
 * ArgumentNullException or ArgumentOutOfRangeException carrying the parameter name. The log
 * service and localization reader are fetched on first use and kept in fields for the instance's
 * lifetime.
 */
using System;
using System.Globalization;
using PrilaVia.Windows;
using TellaLin.Facade;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;

namespace TellaLin.Business.Client
{
	public class ClientServiceBase : ITellaLinService
    {
		protected const string PRODUCT = "Tp";
		protected const string SQL_DIRECTORY = @"\SqlScripts\";
		private ITechLogService logService;
        private ReadLocalization reader;

		protected static double ParseVersion(string fullVersion)
		{
			return double.Parse(TruncVersion(fullVersion), NumberFormatInfo.InvariantInfo);
		}

		protected static string TruncVersion(string fullVersion)
		{
			// A version with no dot gives a single element, so reading index 1 throws
			// IndexOutOfRangeException.
			string[] versionInfo = fullVersion.Split(new char[] {'.'});
			return versionInfo[0] + '.' + versionInfo[1];
		}

        protected string StartUpPath
        {
            get
            {
                // CodeBase is a file URI; the directory part is made into a Uri again so that
                // LocalPath yields a plain file system path.
                Uri uri = new Uri(System.IO.Path.GetDirectoryName(GetType().Assembly.CodeBase));
                return uri.LocalPath;
            }
        }

        protected ITechLogService LogService
        {
            get
            {
                if (logService == null)
                    logService = Factory.TechLogService;

                return logService;
            }
        }

        protected ReadLocalization Reader
        {
            get
            {
                if (reader == null)
                    reader = Localization.Singleton.GetReader(GetType().Assembly.GetName().Name);

                return reader;
            }
        }

		protected static void IsEmptyGuid(Guid guidMustBeEmpty, string parameter)
		{
			Guid empty = Guid.Empty;
			if (!empty.Equals(guidMustBeEmpty)) throw new ArgumentOutOfRangeException(parameter, parameter + " is not empty.");
		}

		protected static void IsNotEmptyGuid(Guid guidMustBeFilled, string parameter)
		{
			Guid empty = Guid.Empty;
			if (empty.Equals(guidMustBeFilled)) throw new ArgumentOutOfRangeException(parameter, parameter + " must be filled.");
		}

		protected static void IsNotEmptyCollection(System.Collections.IList collection, string parameter)
		{
			IsNotNull(collection, parameter);
			if (collection.Count == 0) throw new ArgumentOutOfRangeException(parameter, parameter + ".Count == 0");
		}

		protected static void IsEmptyCollection(System.Collections.IList collection, string parameter)
		{
			IsNotNull(collection, parameter);
			if (collection.Count != 0) throw new ArgumentOutOfRangeException(parameter, parameter + ".Count != 0");
		}

		protected static void IsNotNull(object toTest, string parameter)
		{
			if (toTest == null) throw new ArgumentNullException(parameter, parameter + " = null");
		}

		protected static void IsNotEmpty(string toTest, string parameter)
		{
			if (toTest == null) throw new ArgumentNullException(parameter, parameter + " = null");
			if (toTest.Length == 0) throw new ArgumentOutOfRangeException(parameter, parameter + " = ''");
		}

		/// <summary>
		/// If either argument is null, ArgumentNullException is thrown naming "parameter one" or
		/// "parameter two". Unequal values throw with both values in the message.
		/// </summary>
		protected static void Equals(object one, object two, string parameter)
		{
			IsNotNull(one, parameter + " one");
			IsNotNull(two, parameter + " two");

			if (!one.Equals(two)) throw new ArgumentOutOfRangeException(parameter, one + " != " + two);
		}
	}
}
