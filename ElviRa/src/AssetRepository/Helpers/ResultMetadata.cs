/*
 * Holds the data shapes returned by asset commands: paging and total metadata, and a CommandResult
 * wrapper built through factory methods.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.AssetRepository.Helpers
{
    public class ResultMetaData
    {
        public Paging page { get; set; }

        /// <summary>
        /// Serialized through ReturnNullIfMinusOneConverter.
        /// </summary>
        [JsonConverter(typeof(ReturnNullIfMinusOneConverter))]
        public int total { get; set; }
    }

    public class Paging
    {
        public int start { get; set; }
        public int size { get; set; }
    }

    /// <summary>
    /// Succeeded sets Success to true and Failed sets it to false, with an empty-string Result and
    /// the exception. AssetNotFound leaves every member null, so a null Success is what
    /// distinguishes it.
    /// </summary>
    public class CommandResult
    {
        public object Result { get; set; }
        public bool? Success { get; set; }
        public Exception Exception { get; set; }

        public IEnumerable<ResultMetaData> ResultMetaData { get; set; }

        private CommandResult(object result, Exception exception, bool? success, IEnumerable<ResultMetaData> resultMeta)
        {
            Result = result;
            Exception = exception;
            Success = success;
            ResultMetaData = resultMeta;
        }

        private CommandResult()
        {
        }

        public static CommandResult Succeeded(object result, IEnumerable<ResultMetaData> resultMeta)
        {
            return new CommandResult(result, null, true, resultMeta);
        }

        public static CommandResult Succeeded(object result)
        {
            return new CommandResult(result, null, true, null);
        }

        public static CommandResult AssetNotFound()
        {
            return new CommandResult();
        }

        public static CommandResult Failed(Exception exception)
        {
            return new CommandResult(string.Empty, exception, false, null);
        }
    }
}
