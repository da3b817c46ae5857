/*
 * Holds either a value or an error message; a non-null ErrorMessage marks failure. OnFailure runs
 * its action only in that case and returns the same result for chaining.
 */
using System;

namespace Veldevik.Common
{
    internal class Result<T>
    {
        private Result(T value, string errorMessage)
        {
            this.Value = value;
            this.ErrorMessage = errorMessage;
        }

        public T Value { get; }

        public string ErrorMessage { get; }

        public static Result<T> Ok(T value) => new Result<T>(value, null);

        public static Result<T> Fail(string errorMessage) => new Result<T>(default(T), errorMessage);

        public Result<T> OnFailure(Action<Result<T>> action)
        {
            if (this.ErrorMessage != null)
            {
                action(this);
            }

            return this;
        }
    }
}
