// Example host of the XML commands of part 031: it does the part of the program that owns a
// SimpleInterpreter. On a kernel of part 030 (a metamodel and a data file) it registers the
// commands, interprets a command file, copies the entities of one type with the functor that
// comes back, in one write transaction, and commits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using TorneTec.DataAccessOperationsXMLCommands;
using TorneTec.Hbc.Data;

namespace XmlCommandHost
{
    /// <summary>
    /// Runs the whole job in one pass and returns 0 on success, 1 when a file, the kernel, the
    /// command file or the copy fails, and 2 on bad arguments.
    /// </summary>
    static class Program
    {
        const string Usage = "usage: XmlCommandHost METAMODEL DATA_FILE COMMAND_FILE ENTITY_TYPE QUANTITY";

        static int Main(string[] args)
        {
            int quantity;
            // TryParse runs only when there are exactly five arguments; a QUANTITY of "3" passes,
            // while "0", "-4" or "x" print the usage and exit with 2.
            if (args.Length != 5 || !int.TryParse(args[4], out quantity) || quantity < 1)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            Access access;
            TextReader metamodel;
            try
            {
                // Opened on its own so that an unreadable metamodel is reported before any kernel
                // exists; the reader is then the kernel's only metamodel.
                metamodel = File.OpenText(args[0]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The metamodel " + args[0] + " can't be opened: " + e.Message);
                return 1;
            }
            try
            {
                // From here on access is set, which the finally below relies on when it disposes
                // the kernel.
                access = DataKernelORM.Create(args[1], new TextReader[] { metamodel });
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The data file " + args[1] + " can't be opened: " + e.Message);
                return 1;
            }
            try
            {
                var interpreter = new SimpleInterpreter();
                // The name mapping passed here is the identity, so the commands keep their own
                // names.
                RegisterCommands.Register(interpreter, name => name);
                var commands = new XmlDocument();
                commands.Load(args[2]);
                // The `as` cast gives null for any result that is not a copy functor of exactly
                // this delegate type, and also when the result is null.
                var copy = interpreter.Interpret(commands) as FunctorO<ICollection<ICollection<IObjectBase>>, Access, IEnumerable<IObjectBase>, int, IResult>;
                if (copy == null)
                {
                    Console.Error.WriteLine("The command file gives no copy functor.");
                    return 1;
                }
                // An empty type would ask for a relation named just "Entities".
                if (args[3].Length == 0)
                {
                    Console.Error.WriteLine("An empty ENTITY_TYPE is no entity type of this kernel.");
                    return 1;
                }
                // The relation name is the type plus "Entities", so "Order" reads "OrderEntities";
                // ToList takes the top nodes before the copy, so entities.Count below counts only
                // the originals.
                List<IObjectBase> entities = access.DataAspect.GetRelationAccessor(args[3] + "Entities").TopNodes.ToList();
                IAccessTransaction transaction = access.TransactionAspect.StartWriteTransaction(true, false);
                ICollection<ICollection<IObjectBase>> copies;
                IResult result = copy(out copies, access, entities, quantity);
                // On failure the transaction is rolled back, so no round of the copy is kept.
                if (!result.Succeeded)
                {
                    access.TransactionAspect.RollbackWriteTranaction(transaction);
                    Console.Error.WriteLine("Copy failed: " + result.MessageInformation.Second);
                    return 1;
                }
                // Commits before the ids and the final count are read.
                access.TransactionAspect.EndWriteTransaction(transaction);
                IDataAccessor<long> id = access.DataAspect.GetDataAccessor<long>("EntityId");
                Console.WriteLine("Copied " + entities.Count + " " + args[3] + " entities " + quantity + " times.");
                int round = 0;
                foreach (ICollection<IObjectBase> top in copies)
                {
                    // The pre-increment numbers the rounds from 1, and each round prints the
                    // EntityId of every top copy it made.
                    Console.WriteLine("Round " + ++round + ": " + string.Join(", ", top.Select(entity => id.GetValue(entity))));
                }
                Console.WriteLine(args[3] + " entities in " + args[1] + ": " + access.DataAspect.GetRelationAccessor(args[3] + "Entities").TopNodes.Count());
                return 0;
            }
            catch (Exception e) when (e is AccessException || e is IOException || e is XmlException || e is InvalidOperationException)
            {
                // Only these exception types become exit code 1; any other propagates, and the
                // kernel is still disposed in the finally.
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            finally
            {
                ((IDisposable)((DataKernelTemplate<DataKernelORM>)access.DataAspect).Complement).Dispose();
            }
        }
    }
}
