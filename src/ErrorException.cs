/*
 * Exception that carries a numeric code and an error text, built directly, copied from an
 * ErrorRequest, or read from JSON with the keys "code" and "error".
 */
using System;
using Boomlagoon.JSON;

public class ErrorException : Exception
{
    public int code;
    public string error;

    public ErrorException()
    {
    }

    /// <summary>
    /// errorRequest must not be null.
    /// </summary>
    public ErrorException(ErrorRequest errorRequest)
    {
        code = errorRequest.code;
        error = errorRequest.error;
    }

    public ErrorException(int code, string error)
    {
        this.code = code;
        this.error = error;
    }

    public static ErrorException Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static ErrorException DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        // The code is read as a long and narrowed to int.
        return new ErrorException()
        {
            code = (int)source.GetLong("code"),
            error = source.GetString("error"),
        };
    }
    
    /// <summary>
    /// Replaces the default exception text, so logging this shows only the code and the error, for
    /// example "Code: 404, Error: not found", with no stack trace.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Code: {0}, Error: {1}", code, error);
    }
}
