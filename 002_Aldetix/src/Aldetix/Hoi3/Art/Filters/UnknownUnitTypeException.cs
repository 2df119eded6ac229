/*
 * Exception for an unknown unit type, derived from AldetixException, whose constructors pass any
 * message and inner exception to the base.
 */
namespace Aldetix.Hoi3.Art.Filters
{
	#region Using directives

	using Aldetix.Common;
	using System;

	#endregion

	public class UnknownUnitTypeException : AldetixException
	{
		#region Constructors and Destructors

		public UnknownUnitTypeException()

		{
		}

		public UnknownUnitTypeException(string msg)
			: base(msg)

		{
		}

		public UnknownUnitTypeException(string msg, Exception inner)
			: base(msg, inner)

		{
		}

		#endregion
	}
}
