/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
using System;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Inside PrilaVia.Utils, the name Action resolves to this type rather than System.Action.
	/// </summary>
	public delegate void Action();
}
