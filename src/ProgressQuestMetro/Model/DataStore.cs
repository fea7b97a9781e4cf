/*
 * Keeps every Person in one isolated-storage file named "data", holding a whole List<Person>
 * written with DataContractSerializer. Persons reads that list and GetPerson searches it.
 * SavePerson and DeletePerson each read the list, drop entries by Id and rewrite the whole file.
 * Each call opens the file afresh, so no state is held between calls. Every method catches its
 * exceptions: reads then give an empty sequence, and writes do nothing further.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;

namespace ProgressQuestMetro.Model
{
    public class DataStore
    {
        public static IEnumerable<Person> Persons
        {
            get
            {
                try
                {
                    // FileMode.Open throws when the file does not exist yet, which lands in the
                    // catch below.
                    using (var f = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(@"data", System.IO.FileMode.Open))
                    {
                        DataContractSerializer dcs = new DataContractSerializer(typeof (List<Person>));
                        var list = (List<Person>) dcs.ReadObject(f);
                        return list;
                    }
                }
                catch (Exception)
                {
                    // Covers both a missing file and content the serializer cannot read.
                    return Enumerable.Empty<Person>();
                }
            }
        }

        /// <summary>
        ///   Finds a person with the given id (guid) in the isolated storage.
        /// </summary>
        public static Person GetPerson( Guid id )
        {
            // First throws InvalidOperationException when no Id matches, including when Persons
            // came back empty.
            return Persons.First( v => v.Id == id );
        }

        public static void SavePerson( Person person )
        {
            //WORKAROUND:
            // we can't replace one person with another, so we need to delete all persons with the given id, then write a new person into the file.
            try
            {
                // OpenOrCreate lets the first save create the file; an empty new file makes
                // ReadObject throw below, leaving the list empty.
                using (var f = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(@"data", System.IO.FileMode.OpenOrCreate))
                {
                    DataContractSerializer dcs = new DataContractSerializer(typeof(List<Person>));
                    var list = new List<Person>();
                    try
                    {
                        list = (List<Person>)dcs.ReadObject(f);
                    }
                    catch
                    {
                    }
                    // Removes every stored entry with the same Id before appending, so for [A, B]
                    // with B's Id equal to person.Id the file ends as [A, person]; the saved
                    // person moves to the end of the list.
                    list = list.Except(list.Where(v => v.Id == person.Id)).ToList();
                    list.Add( person );
                    // Rewinding and truncating before writing keeps a shorter new list from
                    // leaving trailing bytes of the old content.
                    f.Position = 0;
                    f.SetLength( 0 );
                    dcs.WriteObject(f, list);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DeletePerson(Guid guid)
        {
            //WORKAROUND:
            // unable to directly delete
            try
            {
                // If the file is missing, Open throws and the catch leaves storage untouched.
                using (var f = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(@"data", System.IO.FileMode.Open))
                {
                    DataContractSerializer dcs = new DataContractSerializer(typeof(List<Person>));
                    var list = (List<Person>)dcs.ReadObject(f);
                    list = list.Except(list.Where(v => v.Id == guid)).ToList();
                    f.Position = 0;
                    f.SetLength(0);
                    dcs.WriteObject(f, list);
                }
            }
            catch 
            {

            }
        }
    }
}
