/*
 * Access-denied exception type that any catch of UnauthorizedAccessException also catches.
 */
using System;

namespace Ixlevia.Model.Exceptions
{
  public class UnauthorizedClientException : UnauthorizedAccessException
  {
    public UnauthorizedClientException(string message) : base(message) { }
  }
}
