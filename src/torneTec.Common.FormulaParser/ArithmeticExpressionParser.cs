/*
 * Turns formula text into an ArithmeticExpression with a shunting-yard pass over tokens from an
 * ANTLR-generated lexer. Operands go on an expression stack and operators and functions on an
 * operator stack; each reduction pops its operands and pushes the combined expression-tree node.
 * Variables become reads from the shared VariableArrayExpression parameter, indexed in order of
 * first appearance, and ArithmeticExpression compiles its lambda against that same parameter
 * instance. ParseInternal reports failure as a message string, with null meaning success: Parse
 * turns a failure into an ArgumentException, while TryParse turns it into false and a null result.
 * The meaning of ^, &, | and ~ comes from the OperatorSemantics passed at construction.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Antlr4.Runtime;

namespace torneTec.Common.FormulaParser
{
    /// <summary>
    /// Minimalistic and fast parser for generating arithmetic functions from a string.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IArithmeticExpressionParser))]
    public class ArithmeticExpressionParser : IArithmeticExpressionParser
    {
        /// <summary>
        /// Expression to get the variable array that will be provided to the lambda function.
        /// </summary>
        internal static readonly ParameterExpression VariableArrayExpression =
            Expression.Parameter(typeof(double[]), "variable");

        /// <summary>
        /// The operator semantics used for this parser.
        /// </summary>
        readonly OperatorSemantics operatorSemantics;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArithmeticExpressionParser"/> class.
        /// </summary>
        public ArithmeticExpressionParser()
            : this(OperatorSemantics.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArithmeticExpressionParser"/> class
        /// using the specified operator semantics.
        /// </summary>
        /// <param name="operatorSemantics">Operator semantics.</param>
        public ArithmeticExpressionParser(OperatorSemantics operatorSemantics)
        {
            // The object is kept by reference and read for every ambiguous token, so changing its
            // settable properties later changes how later parses read those operators.
            this.operatorSemantics = operatorSemantics;
        }

        /// <summary>
        /// Parses the specified string and returns the parsed <see cref="IArithmeticExpression"/> (<see cref="ArithmeticExpression"/>).
        /// </summary>
        /// <param name="expression">String containing an arithmetic function.</param>
        /// <returns>The parsed <see cref="IArithmeticExpression"/>.</returns>
        /// <exception cref="ArgumentException">Thrown when the provided <paramref name="expression"/> cannot be parsed.</exception>
        public IArithmeticExpression Parse(string expression)
        {
            // ParseInternal leaves expr and variables null on failure, so the instance is built
            // only after the message check.
            string errorMessage = ParseInternal(expression, out Expression expr, out string[] variables);
            if(errorMessage != null)
                throw new System.ArgumentException(errorMessage);

            return new ArithmeticExpression(expr, variables);
        }

        /// <summary>
        /// Parses the specified multiple strings and returns the array of parsed <see cref="IArithmeticExpression"/>s (<see cref="ArithmeticExpression"/>).
        /// </summary>
        /// <param name="expressions">String containing an arithmetic function.</param>
        /// <returns>The parsed <see cref="IArithmeticExpression"/>s.</returns>
        /// <exception cref="ArgumentException">Thrown when any of the provided <paramref name="expressions"/> cannot be parsed.</exception>
        public IArithmeticExpression[] Parse(string[] expressions)
        {
            // Each parse writes its own slot, so the results keep input order even though they run
            // in parallel.
            IArithmeticExpression[] result = new IArithmeticExpression[expressions.Length];
            try
            {
                Parallel.ForEach(
                    expressions,
                    (ex, _, i) => result[i] = Parse(ex));
            }
            catch (System.AggregateException e)
            {
                // The loop wraps what Parse throws; the first error is passed on unwrapped, as documented.
                throw e.InnerException;
            }

            return result;
        }

        /// <summary>
        /// Parses the specified multiple strings and returns an enumerator to get the parsed <see cref="IArithmeticExpression"/>s (<see cref="ArithmeticExpression"/>).
        /// </summary>
        /// <param name="expressions">String containing an arithmetic function.</param>
        /// <returns>The parsed <see cref="IArithmeticExpression"/>s.</returns>
        /// <exception cref="ArgumentException">Thrown when any of the provided <paramref name="expressions"/> cannot be parsed.</exception>
        public IEnumerable<IArithmeticExpression> Parse(IEnumerable<string> expressions)
        {
            // Copies the input and parses it eagerly, so the returned sequence is an already
            // finished array.
            return Parse(expressions.ToArray());
        }

        /// <summary>
        /// Attempts to parse the specified string and resturn whether the parsing process was successful.
        /// </summary>
        /// <param name="expression">String containing an arithmetic function.</param>
        /// <param name="result">the parsed <see cref="IArithmeticExpression"/>.</param>
        /// <returns>True if the attempt was successful.</returns>
        public bool TryParse(string expression, out IArithmeticExpression result)
        {
            string errorMessage = ParseInternal(expression, out Expression expr, out string[] variables);
            // On failure, result is null and the error message is discarded.
            result = (errorMessage == null) ? new ArithmeticExpression(expr, variables) : null;

            return errorMessage == null;
        }

        /// <summary>
        /// Attempts to parse the specified strings and resturn whether the parsing process was successful.
        /// </summary>
        /// <param name="expressions">Strings containing an arithmetic function.</param>
        /// <param name="results">the parsed <see cref="IArithmeticExpression"/>s.</param>
        /// <returns>True if the attempt was successful.</returns>
        public bool TryParse(string[] expressions, out IArithmeticExpression[] results)
        {
            // temp is a deferred PLINQ query. The call above already enumerated it once to compute
            // success, and ToArray enumerates it again, parsing each string a second time. Failed
            // strings appear as null entries in input order.
            bool success = TryParse(expressions.AsEnumerable(), out IEnumerable<IArithmeticExpression> temp);

            results = temp.ToArray();
            return success;
        }

        /// <summary>
        /// Attempts to parse the specified strings and resturn whether the parsing process was successful.
        /// </summary>
        /// <param name="expressions">Strings containing an arithmetic function.</param>
        /// <param name="results">the parsed <see cref="IArithmeticExpression"/>s.</param>
        /// <returns>True if the attempt was successful.</returns>
        public bool TryParse(IEnumerable<string> expressions, out IEnumerable<IArithmeticExpression> results)
        {
            // Nothing is parsed until the sequence is enumerated. AsOrdered keeps results in input
            // order, with null wherever parsing failed.
            results = expressions.AsParallel().AsOrdered().Select(ex =>
            {
                TryParse(ex, out IArithmeticExpression result);
                return result;
            });

            // Enumerating here performs the parses and always visits every element. An empty input
            // yields true.
            return results.Aggregate(true, (b, ex) => b && ex != null);
        }

        string ParseInternal(string formula, out Expression expression, out string[] variables)
        {
            expression = null;
            variables = null;
            if (string.IsNullOrWhiteSpace(formula))
                return "Expression must not be empty.";

            formula = formula.Trim();

            // The capacity is only an initial size; both stacks grow as needed.
            Stack<Expression> expressionStack = new Stack<Expression>(formula.Length / 2);
            Stack<Operator> operatorStack = new Stack<Operator>(formula.Length / 2);

            string errorMessage = null;

            FormulaLexer lexer = new FormulaLexer(new AntlrInputStream(formula));
            // Replacing the default listeners with one that records the message keeps lexer errors
            // off the console and lets this method return them as strings.
            lexer.RemoveErrorListeners();
            AntlrErrorListener errorListener = new AntlrErrorListener();
            lexer.AddErrorListener(errorListener);

            List<string> variableNames = new List<string>();

            IToken lastToken = null;
            // Trace of "2*(x+1)": 2 is pushed; then * and ( are stacked; x is pushed; + stops at
            // the ( barrier and is stacked; 1 is pushed; ) reduces x+1 and drops the (. At the
            // end, the remaining * reduces to 2*(x+1).
            while (!lexer.HitEOF)
            {
                // token keeps the previous token, which HandleUnaryMinus needs in order to tell a
                // leading or post-operator minus from a binary one.
                IToken token = lastToken;
                lastToken = lexer.NextToken();

                // Checked after every token, so the first lexer error ends parsing with its
                // message.
                if (errorListener.HasError)
                    return errorListener.ErrorMessage;

                switch (lastToken.Type)
                {
                    case FormulaLexer.CONSTANT:
                        HandleConstant(lastToken.Text, expressionStack);
                        break;

                    case FormulaLexer.VARIABLE:
                        HandleVariable(lastToken.Text, expressionStack, variableNames);
                        break;

                    case FormulaLexer.ADD:
                        errorMessage = HandleOperation(Operator.Addition, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.SUBTRACT:
                        // In "a-b" the previous token is a variable, so the minus is binary. In
                        // "-a" or "2*-a" there is no previous token or it is an operator, so
                        // UnaryMinus is pushed instead.
                        if (!HandleUnaryMinus(token, expressionStack, operatorStack))
                            errorMessage = HandleOperation(Operator.Subtraction, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.MULTIPLY:
                        errorMessage = HandleOperation(Operator.Multiplication, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.DIVIDE:
                        errorMessage = HandleOperation(Operator.Division, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.CARET_OPERATOR:
                        // Under Default semantics ^ is power; under AnsiC it is bitwise exclusive
                        // or.
                        Operator caretOp = (operatorSemantics.Caret == CaretSemantic.Power) ? Operator.Power : Operator.BitwiseExclusiveOr;
                        errorMessage = HandleOperation(caretOp, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.LEFTPAREN:
                        // A left parenthesis acts as a barrier that HandleOperation never pops
                        // past.
                        operatorStack.Push(Operator.LeftParenthesis);
                        break;

                    case FormulaLexer.RIGHTPAREN:
                        errorMessage = HandleRightParenthesis(expressionStack, operatorStack);
                        break;

                    case FormulaLexer.SIN:
                        // Functions only wait on the stack here; they are reduced when the right
                        // parenthesis closing their arguments arrives.
                        HandleFunction(Operator.Sin, operatorStack);
                        break;

                    case FormulaLexer.COS:
                        HandleFunction(Operator.Cos, operatorStack);
                        break;

                    case FormulaLexer.TAN:
                        HandleFunction(Operator.Tan, operatorStack);
                        break;

                    case FormulaLexer.ASIN:
                        HandleFunction(Operator.Asin, operatorStack);
                        break;

                    case FormulaLexer.ACOS:
                        HandleFunction(Operator.Acos, operatorStack);
                        break;

                    case FormulaLexer.ATAN:
                        HandleFunction(Operator.Atan, operatorStack);
                        break;

                    case FormulaLexer.SINH:
                        HandleFunction(Operator.Sinh, operatorStack);
                        break;

                    case FormulaLexer.COSH:
                        HandleFunction(Operator.Cosh, operatorStack);
                        break;

                    case FormulaLexer.TANH:
                        HandleFunction(Operator.Tanh, operatorStack);
                        break;

                    case FormulaLexer.EXP:
                        HandleFunction(Operator.Exp, operatorStack);
                        break;

                    case FormulaLexer.LN:
                        HandleFunction(Operator.Log, operatorStack);
                        break;

                    case FormulaLexer.LOG10:
                        HandleFunction(Operator.Log10, operatorStack);
                        break;

                    case FormulaLexer.SQR:
                        HandleFunction(Operator.Sqrt, operatorStack);
                        break;

                    case FormulaLexer.ABS:
                        HandleFunction(Operator.Abs, operatorStack);
                        break;

                    case FormulaLexer.POW:
                        HandleFunction(Operator.Pow, operatorStack);
                        break;

                    case FormulaLexer.COMMA:
                        errorMessage = HandleArgumentSeparator(expressionStack, operatorStack);
                        break;

                    case FormulaLexer.BITWISEXOR:
                        errorMessage = HandleOperation(Operator.BitwiseExclusiveOr, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.AMPERSAND:
                        // These symbols pick a bitwise or a logical operator from the semantics.
                        // With Default, & is BitwiseAnd, | is BitwiseOr and ~ is BitwiseNot.
                        Operator ampOp = (operatorSemantics.Ampersand == AmpersandSemantic.BitwiseAnd) ? Operator.BitwiseAnd : Operator.LogicalAnd;
                        errorMessage = HandleOperation(ampOp, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.PIPE:
                        Operator pipeOp = (operatorSemantics.Pipe == PipeSemantic.BitwiseOr) ? Operator.BitwiseOr : Operator.LogicalOr;
                        errorMessage = HandleOperation(pipeOp, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.TILDE:
                        Operator tildeOp = (operatorSemantics.Tilde == TildeSemantic.BitwiseNot) ? Operator.BitwiseNot : Operator.LogicalNot;
                        errorMessage = HandleOperation(tildeOp, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.LEFTSHIFT:
                        errorMessage = HandleOperation(Operator.LeftShift, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.RIGHTSHIFT:
                        errorMessage = HandleOperation(Operator.RightShift, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.AND:
                        errorMessage = HandleOperation(Operator.LogicalAnd, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.OR:
                        errorMessage = HandleOperation(Operator.LogicalOr, expressionStack, operatorStack);
                        break;

                    case FormulaLexer.NOT:
                        errorMessage = HandleOperation(Operator.LogicalNot, expressionStack, operatorStack);
                        break;

                    default:
                        // Any token type without a case here fails the parse, quoting its text.
                        return "Encountered unknown token: " + lastToken.Text;
                }

                if (errorMessage != null)
                    return errorMessage;
            }

            // Handle remaining operators
            while(operatorStack.Count > 0)
            {
                // After the last token, the remaining operators are reduced from the top. A
                // leftover left parenthesis means a "(" was never closed.
                Operator op = operatorStack.Pop();

                if(op == Operator.LeftParenthesis || op == Operator.RightParenthesis)
                    return "Mismatched parentheses.";

                errorMessage = op.CreateExpression(expressionStack, out Expression result);
                if (errorMessage != null)
                    return errorMessage;

                expressionStack.Push(result);
            }

            // Anything other than exactly one tree means operands lacked an operator between them;
            // for example, "2 3" leaves two constants.
            if (expressionStack.Count != 1)
                return "Missing operator.";

            // The order matches the array slot that HandleVariable gave each name.
            variables = variableNames.ToArray();
            expression = expressionStack.Pop();

            return null;
        }

        void HandleConstant(string text, Stack<Expression> expressionStack)
        {
            // The invariant culture makes '.' the decimal separator whatever the current thread's
            // culture is.
            ConstantExpression constant = Expression.Constant(
                double.Parse(text, CultureInfo.InvariantCulture));

            expressionStack.Push(constant);
        }

        void HandleVariable(string text, Stack<Expression> expressionStack, List<string> variables)
        {
            // A repeated name reuses its first index, so "y + x*y" gives y slot 0 and x slot 1,
            // and Variables becomes ["y", "x"].
            int index = variables.IndexOf(text);
            if(index < 0)
            {
                index = variables.Count;
                variables.Add(text);
            }

            BinaryExpression variable = Expression.ArrayIndex(
                VariableArrayExpression,
                Expression.Constant(index));

            expressionStack.Push(variable);
        }

        /// <summary>
        /// Pops and reduces stacked operators that bind at least as tightly before pushing the new
        /// one. A left-associative operator also pops equal precedence, so "2-3-4" reduces 2-3
        /// first and becomes (2-3)-4. A right-associative one leaves an equal-precedence operator
        /// stacked, so a op b op c groups as a op (b op c).
        /// </summary>
        string HandleOperation(Operator operation, Stack<Expression> expressionStack, Stack<Operator> operatorStack)
        {
            // Handle operators until a left parenthesis is encountered
            while(operatorStack.Count > 0)
            {
                Operator stackOp = operatorStack.Peek();

                if (stackOp == Operator.LeftParenthesis
                    || !((operation.Associativity == Associativity.Left && operation.Precedence <= stackOp.Precedence)
                        || (operation.Associativity == Associativity.Right && operation.Precedence < stackOp.Precedence)))
                {
                    break;
                }

                stackOp = operatorStack.Pop();
                string errorMessage = stackOp.CreateExpression(expressionStack, out Expression result);
                if (errorMessage != null)
                    return errorMessage;

                expressionStack.Push(result);
            }

            operatorStack.Push(operation);
            return null;
        }

        void HandleFunction(Operator operation, Stack<Operator> operatorStack)
        {
            operatorStack.Push(operation);
        }

        /// <summary>
        /// A comma reduces everything back to the enclosing "(" but leaves that parenthesis in
        /// place. In "pow(x,2)", x is therefore a finished operand before 2 is read, and the
        /// closing ")" later removes the parenthesis and reduces pow.
        /// </summary>
        string HandleArgumentSeparator(Stack<Expression> expressionStack, Stack<Operator> operatorStack)
        {
            if (operatorStack.Count == 0)
                return "Misplaced argument separator or mismatching parentheses.";

            // Reaching the bottom of the stack without meeting a "(" means the comma sits outside
            // any parentheses.
            while(operatorStack.Peek() != Operator.LeftParenthesis)
            {
                string errorMessage = operatorStack.Pop().CreateExpression(expressionStack, out Expression result);
                if (errorMessage != null)
                    return errorMessage;

                expressionStack.Push(result);

                if (operatorStack.Count == 0)
                    return "Misplaced argument separator or mismatching parentheses.";
            }

            return null;
        }

        /// <summary>
        /// Reduces back to the matching "(", then reduces a function operator directly below it. In
        /// "sin(x+1)", the stack holds Sin, ( and +, so ")" reduces x+1, drops the "(", and then
        /// applies Sin.
        /// </summary>
        string HandleRightParenthesis(Stack<Expression> expressionStack, Stack<Operator> operatorStack)
        {
            if (operatorStack.Count == 0)
                return "Found closing parenthesis but no matching opening parenthesis.";

            // Handle all operators in the parentheses
            Operator op;
            // The pop happens inside the condition, so the matching "(" is already removed when
            // the loop exits.
            while((op = operatorStack.Pop()) != Operator.LeftParenthesis)
            {
                string errorMessage = op.CreateExpression(expressionStack, out Expression result);
                if (errorMessage != null)
                    return errorMessage;

                expressionStack.Push(result);

                // Running out of operators before finding a "(" means the ")" has no partner.
                if (operatorStack.Count == 0)
                    return "Found closing parenthesis but no matching opening parenthesis.";
            }

            // Don't forget to handle any function succeeding the parentheses
            if(operatorStack.Count > 0 && operatorStack.Peek().IsFunction)
            {
                string errorMessage = operatorStack.Pop().CreateExpression(expressionStack, out Expression result);
                if (errorMessage != null)
                    return errorMessage;

                expressionStack.Push(result);
            }

            return null;
        }

        /// <summary>
        /// Reports a binary minus only when the expression stack is non-empty and the previous
        /// token was a constant, variable or ")". Otherwise UnaryMinus is pushed without reducing
        /// anything, so it binds to the operand that follows.
        /// </summary>
        bool HandleUnaryMinus(IToken lastToken, Stack<Expression> expressionStack, Stack<Operator> operatorStack)
        {
            if (expressionStack.Count > 0 && lastToken != null && (lastToken.Type == FormulaLexer.CONSTANT || lastToken.Type == FormulaLexer.VARIABLE || lastToken.Type == FormulaLexer.RIGHTPAREN))
                return false;

            operatorStack.Push(Operator.UnaryMinus);
            return true;
        }

        /// <summary>
        /// Listens to the lexer, whose offending symbol is an int character code. Only the message
        /// is kept, and a later error would overwrite an earlier one.
        /// </summary>
        class AntlrErrorListener : IAntlrErrorListener<int>
        {
            public bool HasError => ErrorMessage != null;

            public string ErrorMessage { get; private set; }

            public void SyntaxError(TextWriter output, IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
            {
                ErrorMessage = msg;
            }
        }
    }
}
