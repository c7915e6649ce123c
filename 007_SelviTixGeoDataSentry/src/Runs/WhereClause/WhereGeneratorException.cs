/*
 * Exception that carries only a message, passed on to Exception.
 */
using System;
namespace SelviTix.GeoData.Sentry.Runs.WhereClause
{
    public class WhereGeneratorException : Exception
    {
        public WhereGeneratorException(string message)
            : base(message)
        {
        }
    }

}
