namespace torneTec.Common.A2lAddressReplacer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using torneTec.Common.A2LParserWrapper;
    using torneTec.Common.A2LParserWrapper.Model;
    using torneTec.Common.A2lAddressReplacer.AddressExpressionParser;
    using torneTec.Common.A2lAddressReplacer.Properties;
    using torneTec.Common.OffsetCalculatorAdapter;

    /// <summary>
    /// Replaces the addresses of the objects of an A2L file by the addresses that their address
    /// expressions give in a linker map.
    /// </summary>
    /// <remarks>
    /// The linker map (.mapx) is XML: <c>&lt;Symbol Name="..." Address="0x..."/&gt;</c> elements.
    /// The configuration has one <c>OBJECT = address expression</c> a line; empty lines and lines
    /// starting with <c>#</c> are skipped. An object is a CHARACTERISTIC or an AXIS_PTS (its address)
    /// or a MEASUREMENT (its ECU_ADDRESS).
    /// </remarks>
    public sealed class A2lAddressReplacer
    {
        private readonly Dictionary<string, uint> symbols = new Dictionary<string, uint>();

        private readonly List<KeyValuePair<string, string>> expressions = new List<KeyValuePair<string, string>>();

        private readonly string inputA2l;

        private readonly string outputA2l;

        private readonly string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="A2lAddressReplacer"/> class and reads the map,
        /// the configuration and the input A2L file.
        /// </summary>
        /// <param name="mapxFile">The linker map.</param>
        /// <param name="configFile">The configuration file.</param>
        /// <param name="inputA2l">The input A2L file.</param>
        /// <param name="outputA2l">The output A2L file.</param>
        public A2lAddressReplacer(string mapxFile, string configFile, string inputA2l, string outputA2l)
        {
            this.inputA2l = inputA2l;
            this.outputA2l = outputA2l;
            foreach (var symbol in XDocument.Load(mapxFile).Descendants("Symbol"))
            {
                symbols[(string)symbol.Attribute("Name")] = ParseNumber((string)symbol.Attribute("Address"));
            }

            var lines = File.ReadAllLines(configFile);
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                var separator = line.IndexOf('=');
                if (separator <= 0)
                {
                    throw new FormatException(Resources.ConfigLineInvalid.FormatInvariant(configFile, i + 1));
                }

                expressions.Add(new KeyValuePair<string, string>(line.Substring(0, separator).Trim(), line.Substring(separator + 1).Trim()));
            }

            text = File.ReadAllText(inputA2l);
        }

        /// <summary>
        /// Replaces the addresses and writes the output A2L file, with every address that could be
        /// replaced.
        /// </summary>
        /// <param name="failed">The count of the addresses that could not be replaced.</param>
        /// <returns><c>true</c> if every address was replaced.</returns>
        public bool ReplaceAddresses(out int failed)
        {
            var listener = new ObjectListener();
            if (!A2LParserWrapper.Parser.Parse(inputA2l, listener))
            {
                throw new InvalidDataException(string.Join(Environment.NewLine, listener.Errors));
            }

            var replacements = new SortedDictionary<int, KeyValuePair<int, string>>();
            failed = 0;
            foreach (var expression in expressions)
            {
                try
                {
                    if (!listener.Objects.TryGetValue(expression.Key, out var found))
                    {
                        throw new KeyNotFoundException(Resources.ObjectNotFound);
                    }

                    var address = GetAddress(expression.Value);
                    var token = FindAddressToken(found.Key, expression.Key, found.Value);
                    replacements[token.Key] = new KeyValuePair<int, string>(token.Value, "0x" + address.ToString("X8", CultureInfo.InvariantCulture));
                }
                catch (Exception ex) when (ex is KeyNotFoundException || ex is ParserException)
                {
                    failed++;
                    var reason = ex is ParserException parserException ? Resources.ExpressionError.FormatInvariant(ex.Message, parserException.ErrorIndexInFormula) : ex.Message;
                    Console.WriteLine(Resources.AddressNotReplaced.FormatInvariant(expression.Key, reason));
                }
            }

            var output = new StringBuilder(text);
            foreach (var replacement in replacements.Reverse())
            {
                output.Remove(replacement.Key, replacement.Value.Key).Insert(replacement.Key, replacement.Value.Value);
            }

            File.WriteAllText(outputA2l, output.ToString());
            return failed == 0;
        }

        /// <summary>
        /// Gets the address of an expression: the symbol's address, the offset of the element that the
        /// layout ends at and the additional offset.
        /// </summary>
        private uint GetAddress(string expression)
        {
            AddressExpressionParser.Parser.Parse(expression, out var symbolName, out var element, out var additionalOffset);
            using (element)
            {
                if (!symbols.TryGetValue(symbolName, out var address))
                {
                    throw new KeyNotFoundException(Resources.SymbolNotFound.FormatInvariant(symbolName));
                }

                var target = element;
                if (target != null)
                {
                    while (target.Children.Count > 0)
                    {
                        target = target.Children[target.Children.Count - 1];
                    }

                    address += target.Offset + ((uint)Math.Max(target.SelectedItem, 0) * target.SizeOfItem);
                }

                return address + additionalOffset;
            }
        }

        /// <summary>
        /// Finds the address of an object in the text: the fourth value of a CHARACTERISTIC, the third
        /// of an AXIS_PTS, the value after ECU_ADDRESS in a MEASUREMENT.
        /// </summary>
        /// <returns>The index and the length of the address.</returns>
        private KeyValuePair<int, int> FindAddressToken(string keyword, string name, int line)
        {
            var index = 0;
            for (var i = 1; i < line; i++)
            {
                index = text.IndexOf('\n', index) + 1;
            }

            var before = string.Empty;
            var tokens = Tokens(index).SkipWhile(t =>
            {
                var skip = before != keyword || text.Substring(t.Key, t.Value) != name;
                before = text.Substring(t.Key, t.Value);
                return skip;
            });
            if (keyword != "MEASUREMENT")
            {
                return tokens.ElementAt(keyword == "CHARACTERISTIC" ? 3 : 2);
            }

            var depth = 0;
            var previous = string.Empty;
            foreach (var token in tokens)
            {
                var value = text.Substring(token.Key, token.Value);
                if (depth == 0 && previous == "ECU_ADDRESS")
                {
                    return token;
                }

                depth += value == "/begin" ? 1 : value == "/end" ? -1 : 0;
                if (depth < 0)
                {
                    break;
                }

                previous = value;
            }

            throw new KeyNotFoundException(Resources.EcuAddressNotFound);
        }

        /// <summary>
        /// Splits the text from an index into its values: words and strings, without comments.
        /// </summary>
        private IEnumerable<KeyValuePair<int, int>> Tokens(int index)
        {
            while (index < text.Length)
            {
                var start = index;
                if (char.IsWhiteSpace(text[index]))
                {
                    index++;
                    continue;
                }

                if (string.CompareOrdinal(text, index, "/*", 0, 2) == 0)
                {
                    index = text.IndexOf("*/", index + 2, StringComparison.Ordinal) + 2;
                    continue;
                }

                if (string.CompareOrdinal(text, index, "//", 0, 2) == 0)
                {
                    index = text.IndexOf('\n', index);
                    index = index < 0 ? text.Length : index;
                    continue;
                }

                if (text[index] == '"')
                {
                    for (index++; index < text.Length && (text[index] != '"' || text[index - 1] == '\\'); index++)
                    {
                    }

                    index++;
                }
                else
                {
                    while (index < text.Length && !char.IsWhiteSpace(text[index]))
                    {
                        index++;
                    }
                }

                yield return new KeyValuePair<int, int>(start, index - start);
            }
        }

        private static uint ParseNumber(string number)
        {
            return number.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(number.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : uint.Parse(number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Collects the objects of the A2L file that have an address, with the line they begin on, and
        /// the parser's errors.
        /// </summary>
        private sealed class ObjectListener : ParseListenerBase
        {
            private int line;

            public Dictionary<string, KeyValuePair<string, int>> Objects { get; } = new Dictionary<string, KeyValuePair<string, int>>();

            public List<string> Errors { get; } = new List<string>();

            public override void OnA2LErrorDetailed(ParserMessage error, string file, int line, string token, string text)
            {
                Errors.Add(Resources.A2lError.FormatInvariant(file, line, text, token));
            }

            public override void OnA2LLineinfo(A2LLineInfo lineInfo)
            {
                line = lineInfo.Line;
            }

            public override void OnA2LCharacteristic(A2LCharacteristic characteristic)
            {
                Objects[characteristic.Name] = new KeyValuePair<string, int>("CHARACTERISTIC", line);
            }

            public override void OnA2LAxisPts(A2LAxisPts axisPts)
            {
                Objects[axisPts.Name] = new KeyValuePair<string, int>("AXIS_PTS", line);
            }

            public override void OnA2LMeasurement(A2LMeasurement measurement)
            {
                Objects[measurement.Name] = new KeyValuePair<string, int>("MEASUREMENT", line);
            }
        }
    }
}
