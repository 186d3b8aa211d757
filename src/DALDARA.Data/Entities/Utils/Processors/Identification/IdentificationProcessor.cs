/*
 * Extracts named text values from a byte source for three kinds of parameter and returns them as
 * one list. Fixed parameters copy their byte range and decode it as ASCII. Float parameters take
 * the first regex match in their range. Relative parameters use a match as an anchor and read a
 * word at an offset from it. Results are appended in group order, not by original index. Any range
 * or pattern error ends the whole call with a failure result, so no partial list is returned.
 */
namespace DALDARA.Data.Entities.Utils.Processors.Identification
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

    public class IdentificationProcessor
        : IProcessor<IdentificationContext, IEnumerable<ParameterResult>>
    {
        public FunctionApplyResult<IEnumerable<ParameterResult>> Process(
            IdentificationContext context)
        {
            var parameters = new List<ParameterResult>();
            // The outer catch turns any unexpected exception, such as a negative offset rejected
            // by Array.Copy, into UnknownError.
            try
            {
                foreach (var fixedParameter in context.FixedParameters)
                {
                    // The range end is exclusive, so offset 10 with length 6 needs a source of at
                    // least 16 bytes.
                    if (fixedParameter.BlockOffset + fixedParameter.BlockLength
                        > context.Source.Length)
                    {
                        return
                        FunctionApplyResult
                            .Fail
                            <IEnumerable<ParameterResult>>(
                            ApplyErrors.BlockIsOutOfRange());
                    }

                    var buffer =
                        new byte[fixedParameter.BlockLength];
                    Array.Copy(
                        context.Source,
                        fixedParameter.BlockOffset,
                        buffer,
                        0,
                        fixedParameter.BlockLength);

                    // ASCII decoding maps each byte to one character and replaces bytes above 0x7F
                    // with '?'; IsValuable is true unless the parameter's flag is explicitly
                    // false.
                    parameters.Add(
                        new ParameterResult(
                            fixedParameter.Name,
                            Encoding.ASCII.GetString(buffer),
                            !(fixedParameter.IsValuable == false)));
                }
                foreach (var floatParameter in context.FloatParameters)
                {
                    byte[] buffer;
                    // Here and in the relative loop, the sentinel must be tested before the range
                    // check, since offset 0 with length long.MaxValue would always exceed the
                    // source length; the source array is then used directly without a copy.
                    if (floatParameter.BlockOffset == 0 && floatParameter.BlockLength == long.MaxValue)
                    {
                        // Весь сегмент
                        buffer = context.Source;
                    }
                    else
                    {
                        // блок данных
                        if (floatParameter.BlockOffset + floatParameter.BlockLength
                        > context.Source.Length)
                        {
                            return
                        FunctionApplyResult
                            .Fail
                            <IEnumerable<ParameterResult>>(
                            ApplyErrors
                                .BlockIsOutOfRange());
                        }

                        buffer =
                            new byte[floatParameter.BlockLength];
                        Array.Copy(
                            context.Source,
                            floatParameter.BlockOffset,
                            buffer,
                            0,
                            floatParameter.BlockLength);
                    }

                    var res = Encoding.ASCII
                        .GetString(buffer);

                    Regex rgx;
                    // The pattern is compiled again for every parameter, and an invalid or null
                    // pattern fails the whole call with WrongData instead of skipping that
                    // parameter.
                    try
                    {
                        rgx = new Regex(floatParameter.Regex);
                    }
                    catch
                    {
                        return
                        FunctionApplyResult
                            .Fail
                            <IEnumerable<ParameterResult>>(
                            ApplyErrors.WrongData());
                    }

                    // Only the first match counts; no match leaves an empty string rather than a
                    // failure.
                    var value = string.Empty;
                    var match = rgx.Match(res);
                    if (match.Success)
                    {
                        value = match.Value;
                    }

                    parameters.Add(
                        new ParameterResult(
                            floatParameter.Name,
                            value,
                            !(floatParameter.IsValuable == false)));
                }

                foreach (var relativeParameter in context.RelativeParameters)
                {
                    byte[] buffer;
                    if (relativeParameter.BlockOffset == 0 && relativeParameter.BlockLength == long.MaxValue)
                    {
                        // Весь сегмент
                        buffer = context.Source;
                    }
                    else
                    {
                        // блок данных
                        if (relativeParameter.BlockOffset + relativeParameter.BlockLength
                            > context.Source.Length)
                        {
                            return
                                FunctionApplyResult
                                    .Fail
                                    <IEnumerable<ParameterResult>>(
                                        ApplyErrors
                                            .BlockIsOutOfRange());
                        }

                        buffer =
                            new byte[relativeParameter.BlockLength];
                        Array.Copy(
                            context.Source,
                            relativeParameter.BlockOffset,
                            buffer,
                            0,
                            relativeParameter.BlockLength);
                    }

                    // ASCII decoding yields one character per byte, so the match index is also a
                    // byte index into buffer, which the word copy below relies on.
                    var res = Encoding.ASCII
                        .GetString(buffer);

                    Regex rgx;
                    try
                    {
                        rgx = new Regex(relativeParameter.Regex);
                    }
                    catch
                    {
                        return
                            FunctionApplyResult
                                .Fail
                                <IEnumerable<ParameterResult>>(
                                    ApplyErrors.WrongData());
                    }

                    var value = string.Empty;
                    var match = rgx.Match(res);
                    if (match.Success)
                    {
                        // Example: the buffer text ABCVER123 with pattern VER matches at index 3
                        // with length 3. Offset 0 gives wordInd 6, and Length 3 reads 123. Offset
                        // -2 gives wordInd 1 and reads BCV.
                        var matchIndex = match.Index;
                        // Положительный Offset - добавляем к длине
                        var wordInd = relativeParameter.Offset < 0 ? matchIndex + relativeParameter.Offset : matchIndex + match.Value.Length + relativeParameter.Offset;
                        // A word that starts before the buffer or runs past its end leaves the
                        // value empty without failing. In the nine-byte example, wordInd 7 with
                        // Length 3 would need index 9, so nothing is read.
                        if (wordInd > -1 && wordInd + relativeParameter.Length <= buffer.Length)
                        {
                            var wordBuffer = new byte[relativeParameter.Length];
                            Array.Copy(
                                buffer,
                                wordInd,
                                wordBuffer,
                                0,
                                relativeParameter.Length);
                            value = Encoding.ASCII
                                .GetString(wordBuffer);
                        }
                    }

                    parameters.Add(
                        new ParameterResult(
                            relativeParameter.Name,
                            value,
                            !(relativeParameter.IsValuable == false)));
                }

                // This point is reached only when all three groups have completed, and the list is
                // returned as an IEnumerable.
                return
                    FunctionApplyResult
                        .Success(
                            (IEnumerable<ParameterResult>)parameters);
            }
            catch (Exception e)
            {
                return
                    FunctionApplyResult
                        .Fail
                        <IEnumerable<ParameterResult>>(
                        ApplyErrors.UnknownError(e));
            }
        }
    }
}
