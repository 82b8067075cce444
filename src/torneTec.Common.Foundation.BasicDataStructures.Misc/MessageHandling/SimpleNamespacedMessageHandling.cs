using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;


namespace torneTec.Common.Foundation.BasicDataStructures.MessageHandling
{
	using torneTec.Common.Foundation.BasicDataStructures.Containers;

	/// <summary>
	/// This class implements a simple namespaced message handling module.
	/// By using this class, multiple, differentiable components could be tracked.
	/// The logging (or other usage of the message handling interface) can be separated this way, e.g. every namespace may have its own message handling instances.
	/// The services are provided by functors that can be replaced individually.
	/// </summary>
	public class SimpleNamespacedMessageHandling {
		/// <summary>
		/// Defines the type of the functor that creates a new message context.
		/// The args given here: Context Namespace, Context name, message preNamedArgs.
		/// </summary>
		private VoidFunctor <string, String, IList<Pair<string, object>>> createContextFunctor;


		/// <summary>
		/// Defines the type of the functor that creates a new message context.
		/// The args given here: Context Namespace, Context name, message preNamedArgs, parent context.
		/// </summary>
		private VoidFunctor<string, String, IList<Pair<string, object>>,IMessageContext> createContextFunctor1 ;

		/// <summary>
		/// Defines the functor that gets invoked when peeking at the currently active message context.
		/// </summary>
		private Functor<string, String, IList<Pair<string, object>>,IMessageContext> peekContextFunctor ;
	
		/// <summary>
		/// Defines the functor that gets invoked when popping the currently active message context.
		/// </summary>
		private VoidFunctor<string, String, IList<Pair<string, object>>> popContextFunctor ;
	
		/// <summary>
		/// Defines the functor that gets invoked when pushing a message context onto the stack.
		/// </summary>
		private VoidFunctor<string, String, IMessageContext,IList<Pair<string, object>>> pushContextFunctor ;

		/// <summary>
		/// Defines the type of the functor that handles info messages.
		/// The args given here: Context Namespace, Context name, message preNamedArgs.
		/// </summary>
		private VoidFunctor<string,String,IList<Pair<string,object>>> infoFunctor ;
		/// <summary>
		/// Defines the type of the functor that handles info messages.
		/// The args given here: Context Namespace, Context name, message preNamedArgs, current context.
		/// </summary>
		private VoidFunctor<string,String,IList<Pair<string,object>>,IMessageContext> infoFunctor1 ;
	
		/// <summary>
		/// Defines the type of the functor that handles trace messages.
		/// The args given here: Context Namespace, Context name, message preNamedArgs.
		/// </summary>
		private VoidFunctor<string,String,IList<Pair<string,object>>> traceFunctor ;
		/// <summary>
		/// Defines the type of the functor that handles trace messages.
		/// The args given here: Context Namespace, Context name, message preNamedArgs, current context.
		/// </summary>
		private VoidFunctor<string,String,IList<Pair<string,object>>,IMessageContext> traceFunctor1 ;
	

		/// <summary>
		/// Defines the type of the functor that gets invoked when getting a message context stack.
		/// </summary>

		private Functor<string,String,IMessageContextStack> getMessageContextStackFunctor ;
	
		/// <summary>
		/// Defines the type of the functor that gets invoked when setting a message context stack.
		/// </summary>

		private VoidFunctor<string,String,IMessageContextStack> setMessageContextStackFunctor ;
	
		/// <summary>
		/// Defines the types of the functor that gets invoked when initializing the thread at first access.
		/// </summary>

		private VoidFunctor<string,String,IList<Pair<string,object>>> initializeThreadFunctor ;
		/// <summary>
		/// Defines the types of the functor that gets invoked when initializing the thread at first access.
		/// </summary>

		private VoidFunctor<string,String,IList<Pair<string,object>>,IMessageContext> initializeThreadFunctor1 ;

		/// <summary>
		/// Set while the peek functor runs thread initialization, so nested peeks on the same thread return null instead of initializing again.
		/// </summary>
		[ThreadStatic]
		private static bool initializingThread;

		/// <summary>
		/// Returns the current message context by invoking the peek functor.
		/// </summary>
		/// <param name="labelNamespace">Namespace of the label.</param>
		/// <param name="label">Label of the message.</param>
		/// <param name="namedArgs">Message args, key of args is the name of the vars.</param>
		/// <returns></returns>
		IMessageContext GetCurrentContext(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			// Throws NullReferenceException if no peek functor has been set, so
			// SetDefaultContextFunctors or SetPeekContextFunctor must run before any context-aware
			// info, trace or initialize call.
			return this.peekContextFunctor.Invoke(labelNamespace,label,namedArgs);
		}


		/// <summary>
		/// This method calls the right function (Functor or Functor with message Context)
		/// </summary>
		/// <param name="labelNamespace"></param>
		/// <param name="label"></param>
		/// <param name="namedArgs"></param>
		private void CallCorrectFunctor(String labelNamespace,String label,IList<Pair<string,object>> namedArgs, VoidFunctor<string,string,IList<Pair<string,object>>> f,VoidFunctor<string,string,IList<Pair<string,object>>,IMessageContext> f1) {
			// The plain functor wins when both are set, and the context is only fetched when
			// needed, so a plain handler never triggers the peek (and its possible thread
			// initialization). Each setter pair clears its sibling, so normally at most one is
			// non-null; if neither is set the message is silently dropped.
			if(f != null) {
				f(labelNamespace,label,namedArgs);
			}
			else if(f1 != null) {
				f1(labelNamespace,label,namedArgs,this.GetCurrentContext(labelNamespace,label,namedArgs));
			}
		}

		/// <summary>
		/// This method hooking into the message handling mechanism, providing the namespaced message handling.
		/// </summary>
		/// <param name="labelNamespace"></param>
		/// <returns></returns>
		public IMessageHandling CreateMessageHandling(string labelNamespace) {
			return new SimpleMessageHandling(labelNamespace,this);
		}

		/// <summary>
		/// Registers this instance as the creator of message handling instances at the message handling factory.
		/// </summary>
		public void InitializeMessageHandlingFactory() {
			// Every later MessageHandlingFactory request is served by this instance, each
			// namespace getting its own SimpleMessageHandling bound to these functors.
			MessageHandlingFactory.SetMessageHandlingFunctor(new Functor<String,IMessageHandling>(this.CreateMessageHandling));
		}

		/// <summary>
		/// Defines sensible defaults for the only default context (Context Provided by CallContext.GetData(callContextSlotName)).
		/// </summary>
		/// <param name="contextCreator">this functor creates a message context that is tagged to the labelNamespace,label, and preNamedArgs specified vianamed args</param>
		/// <param name="contextCloser">This functor finishes a message context. If null, this has no effect.</param>
		/// <param name="callContextSlotName">The name of the call context slot used in .Net</param>
		/// 
		public void SetDefaultContextFunctors(string callContextSlotName,Functor<string,string,IList<Pair<string,object>>,IMessageContext,IMessageContext> contextCreator,VoidFunctor<String,String,IList<Pair<String,Object>>,IMessageContext> contextCloser) {
			// A no-op closer lets the pop functor call it unconditionally.
			if(contextCloser == null) {
				contextCloser = delegate(String a,String b,IList<Pair<String,Object>> c,IMessageContext d) {};
			}
		
			/* Functor variant:
			* eats all arguments and peeks the current message context from linked list
			*/
			SetPeekContextFunctor(new Functor<String,String,IList<Pair<String,Object>>,IMessageContext>(
				delegate(String namespce,String label,IList<Pair<String,Object>> args) {
			
					// The stack lives in the CallContext slot, so each logical call chain sees its
					// own stack; an unset slot reads as null.
					LinkedList<IMessageContext> msgCtxStack = (LinkedList<IMessageContext>)System.Runtime.Remoting.Messaging.CallContext.GetData( callContextSlotName );
			
					/* return the current context if a stack exists */
					if(msgCtxStack != null) {
						// Payload of the head node is the innermost, most recently pushed context.
						return msgCtxStack.Payload;
					}
			
					/* try to initialize thread first */
					if(initializingThread) {
						return null;
					}
					initializingThread = true;
					try {
						MessageHandlingFactory.GetMessageHandlingInstance("Foundation").InitializeThread("SimpleNamespacedMessageHandling.PeekMsgtxtFunctor");
					}
					finally {
						initializingThread = false;
					}
			
					// Re-read the slot because the initialization above is expected to have pushed
					// a first context into it.
					msgCtxStack = (LinkedList<IMessageContext>)System.Runtime.Remoting.Messaging.CallContext.GetData( callContextSlotName );
					/* return null in case nothing is found (to not break things) */
					if(msgCtxStack != null) {
						return msgCtxStack.Payload;
					}

					// Still empty after initialization: callers must cope with a null context
					// rather than an exception.
					return null;
				}
				));
		
			SetPopContextFunctor(new VoidFunctor<String,String,IList<Pair<String,Object>>>(
				delegate(String namespce,String label,IList<Pair<String,Object>> args) {
					// Popping with no stack in the slot throws NullReferenceException here; pushes
					// and pops must be balanced.
					LinkedList<IMessageContext> msgCtxStack = (LinkedList<IMessageContext>)System.Runtime.Remoting.Messaging.CallContext.GetData( callContextSlotName );
					// The closer runs before the unlink so it still receives the context being
					// finished.
					contextCloser(namespce,label,args,msgCtxStack.Payload);
					// Storing Tail makes the parent context current again; popping the last
					// context leaves whatever Tail holds for an empty rest.
					System.Runtime.Remoting.Messaging.CallContext.SetData( callContextSlotName , msgCtxStack.Tail );
					return;
				}
				));

			SetPushContextFunctor(new VoidFunctor<String,String,IMessageContext,IList<Pair<String,Object>>>(
				delegate(String namespce,String label,IMessageContext msgCxt,IList<Pair<String,Object>> args) {
					LinkedList<IMessageContext> msgCtxStack = (LinkedList<IMessageContext>)System.Runtime.Remoting.Messaging.CallContext.GetData( callContextSlotName );
					// Prepends a new node in front of the current list; the previous list is not
					// modified, so an earlier captured stack stays valid for restoring.
					msgCtxStack = new LinkedList<IMessageContext> ( msgCxt , msgCtxStack );
					System.Runtime.Remoting.Messaging.CallContext.SetData( callContextSlotName , msgCtxStack);
					return;
				}
				));

			// The creator receives the parent context and the new context is immediately pushed,
			// making it current.
			SetCreateContextFunctor(new VoidFunctor<String,String,IList<Pair<String,Object>>,IMessageContext>(
				delegate(String namespce,String label,IList<Pair<String,Object>> args,IMessageContext parentCxt) {
					// The parent argument comes from the peek functor via CallCorrectFunctor, so
					// creation may trigger thread initialization.
					IMessageContext c = contextCreator(namespce,label,args,parentCxt);
					// Uses the field at call time, so a push functor replaced later is the one
					// used.
					this.pushContextFunctor(namespce,label,c,args);
					return;
				}	
				));

			/* Functor variant:
			* return message context stack from call context slot 
			*/
			SetGetMessageContextStackFunctor(new Functor<String,String,IMessageContextStack>(
				delegate(String namespce,String label) {
					LinkedList<IMessageContext> msgCtxStack = (LinkedList<IMessageContext>)System.Runtime.Remoting.Messaging.CallContext.GetData( callContextSlotName );
					// Wraps the list reference as a snapshot; later pushes build new nodes, so
					// this snapshot keeps pointing at the stack as it was.
					return new MessageStack(namespce,label,msgCtxStack);
				}
				));

			/* Functor variant:
			* inits message context stack in call context slot
			*/
			SetSetMessageContextStackFunctor(new VoidFunctor<String,String,IMessageContextStack>(
				delegate(String namespce,String label,IMessageContextStack msgCxtStack) {
					// Only stacks produced by the getter above are accepted; any other
					// IMessageContextStack implementation throws InvalidCastException.
					MessageStack mCS = (MessageStack) msgCxtStack;
					// Restores a previously captured stack wholesale, e.g. to return to an earlier
					// context after nested pushes.
					System.Runtime.Remoting.Messaging.CallContext.SetData( callContextSlotName , mCS.StackImpl );
					return;
				}
				));
		}

		/// <summary>
		/// Allows the par for defining a functor that creates a ready to use info functor from a message context.
		/// This is handy because in possible templates one probably wants to distinguish between the commands to use in
		/// message producing context creation, and everything else. So the context is instantited individually, 
		/// while the service handling any Infos to/from the context exposes its services via this functor.
		/// </summary>
		/// <param name="infoFunctorFunctor"></param>
		public void SetDefaultInfoFunctor(Functor<IMessageContext,VoidFunctor<string,string,IList<Pair<string,object>>>> infoFunctorFunctor)
		{
			VoidFunctor<String,String,IList<Pair<String,Object>>,IMessageContext> info = 
				delegate(String namespce,String label,IList<Pair<String,Object>> args,IMessageContext msgCxt) {
				// The inner functor is built anew for every message from the context current at
				// that moment, so messages follow context switches.
				infoFunctorFunctor(msgCxt)(namespce,label,args);
				return;
			};
			SetInfoFunctor(info);
		}


		/// <summary>
		/// Each overload pair keeps exactly one variant active; setting one clears the other so
		/// CallCorrectFunctor picks the intended one.
		/// </summary>
		public void SetCreateContextFunctor(VoidFunctor<string,String,IList<Pair<string,object>>> f) {
			this.createContextFunctor = f;
			this.createContextFunctor1 = null;
		}


		public void SetCreateContextFunctor(VoidFunctor<string,String,IList<Pair<string,object>>,IMessageContext> f) {
			this.createContextFunctor = null;
			this.createContextFunctor1 = f;
		}


		public void SetPeekContextFunctor(Functor<string,String,IList<Pair<string,object>>,IMessageContext> f) {
			this.peekContextFunctor = f;
		}

		public void SetPopContextFunctor(VoidFunctor<string,String,IList<Pair<string,object>>> f) {
			this.popContextFunctor = f;
		}

		public void SetPushContextFunctor(VoidFunctor<string,String,IMessageContext,IList<Pair<string,object>>> f) {
			this.pushContextFunctor = f;
		}

		public void SetGetMessageContextStackFunctor(Functor<string,String,IMessageContextStack> f) {
			this.getMessageContextStackFunctor = f;
		}

		public void SetSetMessageContextStackFunctor(VoidFunctor<string,String,IMessageContextStack> f) {
			this.setMessageContextStackFunctor = f;
		}

		public void SetInfoFunctor(VoidFunctor<string,String,IList<Pair<string,object>>> f) {
			this.infoFunctor = f;
			this.infoFunctor1 = null;
		}

		public void SetInfoFunctor(VoidFunctor<string,String,IList<Pair<string,object>>,IMessageContext> f) {
			this.infoFunctor = null;
			this.infoFunctor1 = f;
		}

		public void SetTraceFunctor(VoidFunctor<string,string,IList<Pair<string,object>>> f) {
			this.traceFunctor = f;
			this.traceFunctor1 = null;
		}

		public void SetTraceFunctor(VoidFunctor<string,string,IList<Pair<string,object>>,IMessageContext> f) {
			this.traceFunctor = null;
			this.traceFunctor1 = f;
		}

		public void SetInitializeThreadFunctor(VoidFunctor<string,string,IList<Pair<string,object>>> f) {
			this.initializeThreadFunctor = f;
			this.initializeThreadFunctor1 = null;
		}

		public void SetInitializeThreadFunctor(VoidFunctor<string,string,IList<Pair<string,object>>,IMessageContext> f) {
			this.initializeThreadFunctor = null;
			this.initializeThreadFunctor1 = f;
		}


		//------------------------------------------------------------------------------------------
		// Public services
		//------------------------------------------------------------------------------------------

		/// <summary>
		/// Provides context creation services that can be specialized by specializing the different
		/// contexts via the provided Functors.
		/// </summary>
		/// <param name="labelNamespace"></param>
		/// <param name="label"></param>
		/// <param name="namedArgs"></param>
		public void CreateContext1(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			this.CallCorrectFunctor(labelNamespace,label,namedArgs,this.createContextFunctor,this.createContextFunctor1);
		}
	
		/// <summary>
		///  Called by Message Handling to gather the current message context (i.e. where a message
		/// would be directed to)
		/// </summary>
		/// <param name="labelNamespace">Namespace of the label.</param>
		/// <param name="label">Label of the message.</param>
		/// <param name="namedArgs">Message args, key of args is the name of the vars.</param>
		/// <returns></returns>
		public IMessageContext PeekContext1(string labelNamespace,string label,IList<Pair<string,object>> namedArgs) {
			return this.GetCurrentContext(labelNamespace,label,namedArgs);
		}
	
		/// <summary>
		/// Pops the currently active message context by invoking the pop functor.
		/// </summary>
		/// <param name="labelNamespace">Namespace of the label.</param>
		/// <param name="label">Label of the message.</param>
		/// <param name="namedArgs">Message args, key of args is the name of the vars.</param>
		/// 
	
		public void PopContext1(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			// No null check: a missing pop functor throws NullReferenceException.
			this.popContextFunctor(labelNamespace,label,namedArgs);
		}
	

		public void PushContext1(String labelNamespace,String label,IMessageContext context,IList<Pair<string,object>> namedArgs) {
			// No null check: a missing push functor throws NullReferenceException.
			this.pushContextFunctor(labelNamespace,label,context,namedArgs);
		}


		public IMessageContextStack GetMessageContextStack(String labelNamespace,String label) {
			return this.getMessageContextStackFunctor(labelNamespace,label);
		}


		public void SetMessageContextStack(String labelNamespace,String label,IMessageContextStack mCS) {
			this.setMessageContextStackFunctor(labelNamespace,label,mCS);
		}


		public void Info1(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			this.CallCorrectFunctor(labelNamespace,label,namedArgs, this.infoFunctor,this.infoFunctor1);
		}

		/// <summary>
		/// A basic interface that wraps functionality for Trace messages with preNamedArgs into an intuitive API.
		/// </summary>
		/// <param name="labelNamespace">Namespace of the label.</param>
		/// <param name="label">Label of the message.</param>
		/// <param name="namedArgs">Message args, key of args is the name of the vars.</param>
	
		public void Trace1(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			this.CallCorrectFunctor(labelNamespace,label,namedArgs, this.traceFunctor,this.traceFunctor1);
		}

	
		/// <summary>
		/// This allows for service initialization on first use of the messagehandler module.
		/// </summary>
		/// <param name="labelNamespace">Namespace of the label.</param>
		/// <param name="label">Label of the message.</param>
		/// <param name="namedArgs">Message args, key of args is the name of the vars.</param>

		public void InitializeThread1(String labelNamespace,String label,IList<Pair<string,object>> namedArgs) {
			this.CallCorrectFunctor(labelNamespace,label,namedArgs, this.initializeThreadFunctor,this.initializeThreadFunctor1);
		}


		//------------------------------------------------------------------------------------------
		// Inner Classes/structs
		//------------------------------------------------------------------------------------------

		/// <summary>
		/// For functional reasons, this is just a wrapper around an existing message context dataStruct
		/// Just wrapped to allow a type safe way of passing message stacks, and to comply with IMessageContextStack interface
		/// </summary>

		public class MessageStack : IMessageContextStack, IDisposable {
		
			/// <summary>
			/// A message stack is a tuple consisting of a namespace (messages for GUI/nonGUI) a label
			/// (could be the name of a subsystem, or a specific action) on which messages directed towards this message
			/// context can filter on (instead of processing any messages) and a LinkedList, on which context switches are conducted
			/// </summary>
			string labelNamespace;
			string label;
			LinkedList<IMessageContext> stackImpl;
		
			public MessageStack(string labelNamespace,string label,LinkedList<IMessageContext> stackImpl) {
				this.labelNamespace = labelNamespace;
				this.label = label;
				this.stackImpl = stackImpl;
			}

			public LinkedList<IMessageContext> StackImpl {
				get {
					return this.stackImpl;
				}
			}

			/// <summary>
			/// Implementing IDisposable to encourage usage of "using" statements.
			/// </summary>

			#region IDisposable Members

			public void Dispose() {
			}

			#endregion
		}
	}


}
