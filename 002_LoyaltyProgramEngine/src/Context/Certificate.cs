/*
 * Holds a certificate's identifier, number and optional series id, and only the series id is fixed
 * after construction.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class Certificate
	{
		public Certificate (Guid id, string number, Guid? seriesId)
		{
			Id = id;
			Number = number;
			SeriesId = seriesId;
		}

		public Guid Id { get; set; }

		public string Number { get; set; }

		public Guid? SeriesId { get; }
	}
}
