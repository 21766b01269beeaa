/*
 * Turns infix formula strings into postfix token lists and evaluates those lists against a target
 * object, using operators registered by name. ExpressionParser.Parse runs an operator-precedence
 * pass over the characters. It treats text between operator characters as operands, a name before
 * '[' as a function, and a '-' that follows an operator as negation.
 * ExpressionCalculator.ExecuteOperation walks the tokens in order, pushes operands on a stack, and
 * lets each operator's delegate replace its inputs with its outputs. Operator token values must
 * match the names registered in m_csvOperators.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
	public class ExpressionOperatorDefinition<T>
	{
		/// <summary>
		/// Name of the operator, used to parse the input string
		/// </summary>
		public string m_name;
		/// <summary>
		/// Number of input parameters requirement
		/// </summary>
		public int m_inParameters;
		/// <summary>
		/// Number of returned parameters
		/// </summary>
		public int m_outParameters;
		/// <summary>
		/// Functional delegate. Input target object [(ref) T] and postorder operators [string[]]; return output after executiong
		/// the operatioin [string[]]
		/// </summary>
		public CSVOperator<T> m_operator;

		/// <summary>
		/// Leaves m_operator null; ExecuteOperation skips this operator's tokens without touching
		/// the stack until ModifyOperation sets a delegate.
		/// </summary>
		public ExpressionOperatorDefinition(string name, int inParameters, int outParameters)
		{
			m_name = name;
			m_inParameters = inParameters;
			m_outParameters = outParameters;
		}

		public ExpressionOperatorDefinition(string name, int inParameters, int outParameters, 
			CSVOperator<T>  op)
		{
			m_name = name;
			m_inParameters = inParameters;
			m_outParameters = outParameters;
			m_operator = op;
		}
	}

	public class ExpressionCalculator<T>
	{
		/// <summary>
		/// One shared calculator per type argument T.
		/// </summary>
		static public ExpressionCalculator<T> Service = new ExpressionCalculator<T>();

		protected bool inited;
		/// <summary>
		/// Registered operators keyed by token value; a name missing here makes ExecuteOperation
		/// return -2.
		/// </summary>
		protected Dictionary<string, ExpressionOperatorDefinition<T>> m_csvOperators = 
			new Dictionary<string, ExpressionOperatorDefinition<T>>();

		protected ExpressionCalculator()
		{
						
		}

		/// <summary>
		/// Runs at the start of every ModifyOperation and ExecuteOperation call, not only once.
		/// </summary>
		protected virtual void Init()
		{
			inited = true;
		}

		public int ModifyOperation(string operatorName, CSVOperator<T> op)
		{
			Init ();
			// Returns 0 when the name is registered and -2 otherwise; this method never adds a
			// name.
			if (m_csvOperators.TryGetValue (operatorName, out ExpressionOperatorDefinition<T> oper)) {
				oper.m_operator = op;
				return 0;
			} else {
				return -2;
			}
		}

		/// <summary>
		/// Executes the operation
		/// </summary>
		/// <returns>If not equals zero, something wrong happens</returns>
		/// <param name="target">Target.</param>
		/// <param name="operation">Operation.</param>
		/// <param name="outputStack">Output stack.</param>
		public int ExecuteOperation(T target, List<ExpressionParser.TokenDefinition>operation, 
			out Stack<ExpressionParser.TokenDefinition> outputStack)
		{
			Init ();
			outputStack = new Stack<ExpressionParser.TokenDefinition> ();

			if (operation == null) return 0;

			Queue<ExpressionParser.TokenDefinition> opQueue = new Queue<ExpressionParser.TokenDefinition>(operation);

			while (opQueue.Count > 0) {
				ExpressionParser.TokenDefinition token = opQueue.Dequeue ();

				if (token.m_type == ExpressionParser.TokenDefinition.TokenType.Operator) {

					ExpressionOperatorDefinition<T> csvOperator = null;
					if (m_csvOperators.TryGetValue (token.m_value, out csvOperator)) {
						if (csvOperator.m_operator != null) {

							string[] inputs = new string[csvOperator.m_inParameters];
							string[] outputs = null;

							// Inputs are popped last-first, so inputs[0] is the earliest pushed
							// operand: for tokens 8, 2, / the inputs are 8 then 2. If there are
							// fewer operands than m_inParameters, Pop throws.
							for (int i = csvOperator.m_inParameters - 1; i >= 0; i--) {
								inputs [i] = outputStack.Pop ().m_value;
							}

							int ret = csvOperator.m_operator.Invoke (target, inputs, out outputs);

							// The delegate must return the declared output count. Any other value
							// ends execution and is returned as is, and the stack keeps what was
							// computed so far.
							if (ret == csvOperator.m_outParameters) {

								for (int ii = 0; ii < csvOperator.m_outParameters; ii++) {
									ExpressionParser.TokenDefinition newToken = new ExpressionParser.TokenDefinition ();
									newToken.m_value = outputs [ii];
									newToken.m_type = ExpressionParser.TokenDefinition.TokenType.Operand;
									outputStack.Push (newToken);
								}
							} else {
								return ret;
							}
						}
					} else {
						return -2;
					}
				} else {
					// Operand tokens are pushed unchanged; after a successful run the results
					// remain on outputStack.
					outputStack.Push(token);
				}
			}

			return 0;
		}
	}

	/* operator of Parser
	 * 0 ':' ignore whitespace
	 * 255 '[' <operand> ']'
	 * 255 '(' <operand> ')'
	 * 0 ',' sperator
	 * 50 '+,-'
	 * 100 '*,/'
	 * 150 '&,|'
	 */
	public class ExpressionParser
	{
		private ExpressionParser(){ }

		[ProtoBuf.ProtoContract]
		public class TokenDefinition
		{
			public enum TokenType : byte
			{
				Operand, Operator
			}

			/// <summary>
			/// ProtoBuf member numbers identify the fields in serialized data, so changing them
			/// breaks reading data written with the old numbers.
			/// </summary>
			[ProtoBuf.ProtoMember(10)]
			public TokenType m_type;
			[ProtoBuf.ProtoMember(20)]
			public string m_value;
		}

		/// <summary>
		/// Special character:
		/// /[/],/]/,/(/,/)/
		/// </summary>
		private class OperatorDefinition
		{
			/// <summary>
			/// Bit flags combined in m_options. EnqueueToQueue emits the entry's name as an
			/// operator token when it is popped. PushToStack stacks the incoming operator.
			/// FunctionParenthesis marks '[' so the text before it becomes a function name.
			/// </summary>
			public enum Options : byte
			{
				EnqueueToQueue = 1,
				PushToStack = 2,
				FunctionParenthesis = 16
			}

			public enum Associativity { Right, Left }

			public byte m_precedence;
			public Associativity m_associativity;
			/// <summary>
			/// For '(' and '[' this is the closing character that pops them; ' ' marks an ordinary
			/// operator that is popped by precedence alone.
			/// </summary>
			public char m_parenthesisCharacter;
			public byte m_options;

			public string m_functionName;

			public OperatorDefinition(byte precedence, Associativity associativity, 
				char parenthesisCharacter, byte options, string functionName)
			{
				m_precedence = precedence;
				m_associativity = associativity;
				m_parenthesisCharacter = parenthesisCharacter;
				m_options = options;

				m_functionName = functionName;
			}
		}

		/// <summary>
		/// ':' and ',' carry no flags, so they only end an operand and pop tighter entries. '[' is
		/// 18 (push plus function), '(' is 2 (push only, never emitted), and the arithmetic and
		/// logic operators are 3 (push and emit).
		/// </summary>
		static private Dictionary<char, OperatorDefinition> c_operatorDefinitions = new Dictionary<char, OperatorDefinition>()
		{
			{ ':', new OperatorDefinition(0, OperatorDefinition.Associativity.Left, ' ',	0,	":") },

			{ '[', new OperatorDefinition(255, OperatorDefinition.Associativity.Right, ']',	18,	"[") },
			{ ']', new OperatorDefinition(0, OperatorDefinition.Associativity.Left, '[',	0,	"]") },

			{ '(', new OperatorDefinition(255, OperatorDefinition.Associativity.Right, ')',	2,	"(") },
			{ ')', new OperatorDefinition(0, OperatorDefinition.Associativity.Left, '(',	0,	")") },

			{ ',', new OperatorDefinition(0, OperatorDefinition.Associativity.Right, '[',	0,	",") },

			{ '+', new OperatorDefinition(50, OperatorDefinition.Associativity.Left, ' ',	3,	"+") },
			{ '-', new OperatorDefinition(50, OperatorDefinition.Associativity.Left, ' ',	3,	"-") },

			{ '*', new OperatorDefinition(100, OperatorDefinition.Associativity.Left, ' ',	3,	"*") },
			{ '/', new OperatorDefinition(100, OperatorDefinition.Associativity.Left, ' ',	3,	"/") },

			{ '&', new OperatorDefinition(150, OperatorDefinition.Associativity.Left, ' ',	3,	"&") },
			{ '|', new OperatorDefinition(150, OperatorDefinition.Associativity.Left, ' ',	3,	"|") }
		};

		/// <summary>
		/// Token parser of string
		/// </summary>
		/// <returns>Always true</returns>
		/// <param name="skillString">Skill string.</param>
		/// <param name="postOrderEquation">Post order equation.</param>
		static public bool Parse(string skillString, out List<TokenDefinition> postOrderEquation)
		{
			postOrderEquation = new List<TokenDefinition>();

			Stack<OperatorDefinition> skillStack = new Stack<OperatorDefinition>();

			char[] characters = skillString.ToCharArray();

			// Starting from a virtual ',' operator makes a '-' at the very start count as
			// negation.
			TokenDefinition prevToken = new TokenDefinition();
			prevToken.m_type = TokenDefinition.TokenType.Operator;
			prevToken.m_value = ",";

			int start = 0;
			int end = -1;

			for (var key=0; key<characters.Length; key++)
			{
				OperatorDefinition definition = null;

				if (c_operatorDefinitions.TryGetValue (characters [key], out definition)) {
					
					// A '-' directly after an operator other than a closing bracket becomes prefix
					// negation with precedence 150 and token "negative". So -3 gives 3 negative,
					// while a-3 stays binary.
					if (definition.m_functionName == "-" && prevToken.m_type == TokenDefinition.TokenType.Operator &&
						prevToken.m_value != ")" && prevToken.m_value != "]")
					{
						definition = new OperatorDefinition (150, OperatorDefinition.Associativity.Right, ' ', 3, "negative");
					}

					// Text since the previous operator character, spaces included, is the pending
					// operand; two adjacent operators leave no text, so nothing is emitted.
					if (end + 1 < key) {
						string operand = skillString.Substring (end + 1, key - end - 1);
						if ((definition.m_options & (byte)OperatorDefinition.Options.FunctionParenthesis) > 0) {
							OperatorDefinition func = new OperatorDefinition (255, OperatorDefinition.Associativity.Right, ' ',
								(byte)OperatorDefinition.Options.EnqueueToQueue, operand);
							skillStack.Push (func);
						} else {
							TokenDefinition opToken = new TokenDefinition ();
							opToken.m_value = operand;
							opToken.m_type = TokenDefinition.TokenType.Operand;
							postOrderEquation.Add (opToken);
						}
					}

					// Pops entries that bind at least as tightly: higher precedence, or equal
					// precedence when the incoming operator is left-associative. For a+b*c, '*'
					// does not pop '+', which gives a b c * +.
					while (skillStack.Count > 0) {
						OperatorDefinition stackDef = skillStack.Peek ();

						if ((definition.m_precedence == stackDef.m_precedence 
							&& definition.m_associativity == OperatorDefinition.Associativity.Left)
							|| (definition.m_precedence < stackDef.m_precedence)) {

							if (stackDef.m_parenthesisCharacter == ' ') {
								if ((stackDef.m_options & (byte)OperatorDefinition.Options.EnqueueToQueue) > 0) {
									TokenDefinition opToken = new TokenDefinition ();
									opToken.m_type = TokenDefinition.TokenType.Operator;
									opToken.m_value = stackDef.m_functionName;

									postOrderEquation.Add (opToken);
								}
								skillStack.Pop ();
							} else {

								// A bracket entry stops the popping and is removed only by its own
								// closing character. A closing ']' also pops the function entry
								// beneath it and emits its name, so max[1,2] yields 1 2 max. With
								// no name before '[', this Peek reads whatever lies below, and
								// throws if the stack is empty.
								if (stackDef.m_parenthesisCharacter.ToString () == definition.m_functionName) {

									skillStack.Pop ();

									if ((stackDef.m_options & (byte)OperatorDefinition.Options.FunctionParenthesis) > 0) {
										stackDef = skillStack.Peek ();
										if ((stackDef.m_options & (byte)OperatorDefinition.Options.EnqueueToQueue) > 0) {
											TokenDefinition opToken = new TokenDefinition ();
											opToken.m_type = TokenDefinition.TokenType.Operator;
											opToken.m_value = stackDef.m_functionName;

											postOrderEquation.Add (opToken);
										}
										skillStack.Pop ();
									}
								}
								break;
							}
						} else {
							break;
						}
					}


					if ((definition.m_options & (byte)OperatorDefinition.Options.PushToStack) > 0) {
						skillStack.Push (definition);
					}

					end = key;
					prevToken.m_type = TokenDefinition.TokenType.Operator;
					prevToken.m_value = definition.m_functionName;

					continue;
				}

				prevToken.m_type = TokenDefinition.TokenType.Operand;
			}

			// Operand text after the last operator is emitted, then the remaining stacked
			// operators are emitted in stack order.
			if (end + 1 < characters.Length) {
				TokenDefinition lastToken = new TokenDefinition ();
				lastToken.m_value = skillString.Substring (end + 1);
				lastToken.m_type = TokenDefinition.TokenType.Operand;
				postOrderEquation.Add (lastToken);
			}

			// Opening brackets left on the stack have no enqueue flag, so an unclosed '(' is
			// discarded.
			while (skillStack.Count > 0) {
				OperatorDefinition stackDef = skillStack.Pop ();
				if ((stackDef.m_options & (byte)OperatorDefinition.Options.EnqueueToQueue) > 0) {
					TokenDefinition opToken = new TokenDefinition ();
					opToken.m_type = TokenDefinition.TokenType.Operator;
					opToken.m_value = stackDef.m_functionName;
					postOrderEquation.Add (opToken);
				}
			}
			return true;
		}
	}
}
