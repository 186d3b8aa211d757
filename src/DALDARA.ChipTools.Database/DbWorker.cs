/*
 * Implements a data-access layer over a SQLite database file named database.db in the user's
 * ApplicationData folder. It stores three related kinds of records: brands (Brand), PCM families
 * (Pcm, linked to a brand through BrandId) and per-family utility functions (UtilPcmFunction,
 * looked up by PcmId plus Type and carrying a binary Data payload). Every public method opens its
 * own connection, runs one parameterized command and disposes the connection. The only state
 * shared between methods is the connection string. Errors are never thrown to the caller: bool
 * methods turn any exception into false, while bool? and reference-returning methods turn it into
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using DALDARA.Data;
using DALDARA.Data.Entities.Utils.FunctionSettings;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;

namespace DALDARA.ChipTools.Database
{
    /// <summary>
    /// Holds no open connection between calls, so separate calls never share a transaction. Because
    /// each method catches every exception, callers see failures only through the false or null
    /// return values.
    /// </summary>
    public class DbWorker:IDbWorker
    {
        /// <summary>
        /// Set once in the constructor and reused by every method to open a fresh SQLiteConnection.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Конструктор. Получает адрес и имя файла базы данных
        /// </summary>
        public DbWorker()
        {
            // Resolves the ApplicationData folder for the current user and appends the file name.
            // Every instance therefore points at the same per-user file. Version=3 selects the
            // SQLite 3 file format for the System.Data.SQLite provider.
            _connectionString = "Data Source=" + System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "database.db") + "; Version=3;";
        }

        /// <summary>
        /// Добавление марки
        /// </summary>
        /// <param name="brand">Сущность</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        public bool AddBrand(UtilBrand brand)
        {
            try
            {
                // The using block disposes the connection, and with it the open file handle, both
                // on success and when an exception jumps to the catch below.
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"INSERT INTO Brand
                                            (
                                                Id,
                                                Name
                                            )
                                            VALUES
                                            (
                                                @Id,
                                                @Name
                                            )"
                            };
                    // The brand's Id is written explicitly rather than generated, so the caller
                    // chooses the key. Parameters are bound by name, so the order of the
                    // AddWithValue calls does not have to follow the column list.
                    comm.Parameters.AddWithValue("Id", brand.Id);
                    comm.Parameters.AddWithValue("Name", brand.Name);
                    connection.Open();
                    comm.ExecuteNonQuery();
                }
            }
            catch
            {
                // Any failure ends here with false, whether the file cannot be opened, the table
                // is missing or the insert is rejected. The exception itself is discarded, so the
                // caller cannot tell these cases apart.
                return false;
            }
            // Reached only if ExecuteNonQuery returned without throwing. The affected-row count is
            // not checked, because a plain INSERT either adds its row or throws.
            return true;
        }

        /// <summary>
        /// Добавление семейства ЭБУ
        /// </summary>
        /// <param name="pcm">Сущность</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        public bool AddPcm(UtilPcm pcm)
        {
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"INSERT INTO Pcm
                                            (
                                                Id,
                                                Name,
                                                BrandId
                                            )
                                            VALUES
                                            (
                                                @Id,
                                                @Name,
                                                @BrandId
                                            )"
                            };
                    comm.Parameters.AddWithValue("Id", pcm.Id);
                    comm.Parameters.AddWithValue("Name", pcm.Name);
                    // Only the Id of the attached brand is stored, which means pcm.Brand must be
                    // set. If it is null, the dereference throws inside the try, and the method
                    // returns false without touching the database.
                    comm.Parameters.AddWithValue("BrandId", pcm.Brand.Id);
                    connection.Open();
                    comm.ExecuteNonQuery();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Добавление утилиты семейства ЭБУ
        /// </summary>
        /// <param name="functionSettings">Сущность</param>
        /// <param name="id">Параметр сохраняет добавленный идент сущности</param>  
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns> 
        public bool AddUtilFunction(FunctionSettings functionSettings, out int id)
        {
            // An out parameter must be assigned on every path, including the early return in the
            // catch. Callers can therefore rely on -1 whenever the method returns false.
            id = -1;
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                        {
                            Connection = connection,
                            CommandText = @"INSERT INTO UtilPcmFunction
                                            (
                                                PcmId,
                                                Type,
                                                Name,
                                                `Data`,
                                                Description
                                            )
                                            VALUES
                                            (
                                                @PcmId,
                                                @Type,
                                                @Name,
                                                @Data,
                                                @Description
                                            )"
                        };
                    comm.Parameters.AddWithValue("PcmId", functionSettings.Pcm.Id);
                    comm.Parameters.AddWithValue("Name", functionSettings.Name);
                    // The enum is stored as its integer value. GetUtilPcmFunctions converts it
                    // back by casting the stored 64-bit integer to UtilFunctionTypes.
                    comm.Parameters.AddWithValue("Type", (int)functionSettings.Type);
                    // The settings payload is serialized to a byte array and stored as a blob.
                    // GetUtilPcmFunctionData returns exactly these bytes.
                    comm.Parameters.AddWithValue("Data", functionSettings.Data.ToByteArray());
                    comm.Parameters.AddWithValue("Description", functionSettings.Description);
                    connection.Open();
                    comm.ExecuteNonQuery();
                    // LastInsertRowId belongs to the connection, so it must be read here on the
                    // same open connection, straight after the insert and before the using block
                    // disposes it. It is a long and is narrowed to int for the out parameter.
                    id = (int)connection.LastInsertRowId;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Проверка существования марки
        /// </summary>
        /// <param name="brandId">Ид марки</param>
        /// <returns>
        /// Истина: Марка найдена
        /// Ложь: Марка не найдена
        /// Ничего: Ошибка при запросе
        /// </returns>
        public bool? BrandExists(int brandId)
        {
            // Starts as false, but the value only matters when the query succeeds. The catch
            // returns null instead, so callers must treat null (query failed) differently from
            // false (no such brand).
            var result = default(bool);
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"SELECT COUNT(*)
                                            FROM Brand
                                            WHERE Id = @Id"
                            };
                    comm.Parameters.AddWithValue("Id", brandId);
                    connection.Open();
                    // COUNT(*) comes back from SQLite as a boxed Int64. Unboxing must name that
                    // exact type, so it is cast to long before the comparison. For example, a
                    // count of 0 gives false and a count of 1 gives true.
                    result = ((long)comm.ExecuteScalar()) > 0;
                }
            }
            catch
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Проверка существования утилиты семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <param name="type">Тип утилиты</param>
        /// <returns>
        /// Истина: Утилита найдена
        /// Ложь: Утилита не найдена
        /// Ничего: Ошибка при запросе
        /// </returns>
        public bool? UtilPcmFunctionExists(int pcmId, UtilFunctionTypes type)
        {
            // Same three-way result as BrandExists: true or false from the count, and null when
            // the query throws.
            var result = default(bool);
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"SELECT COUNT(*)
                                            FROM UtilPcmFunction
                                            WHERE PcmId = @PcmId AND Type = @Type"
                            };
                    comm.Parameters.AddWithValue("PcmId", pcmId);
                    // Matches rows on the PcmId and Type pair. UpdateUtilFunction and
                    // GetUtilPcmFunctionData locate a function by this same pair.
                    comm.Parameters.AddWithValue("Type", (int)type);
                    connection.Open();
                    result = ((long)comm.ExecuteScalar()) > 0;
                }
            }
            catch
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Обновление записи марки
        /// </summary>
        /// <param name="brand">Марка</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        public bool UpdateBrand(UtilBrand brand)
        {
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Only Name is changed. The Id in the WHERE clause selects the row and is
                    // never rewritten.
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = "UPDATE Brand SET Name = @Name WHERE Id = @Id"
                            };
                    comm.Parameters.AddWithValue("Id", brand.Id);
                    comm.Parameters.AddWithValue("Name", brand.Name);
                    connection.Open();
                    // The affected-row count is ignored. An Id that matches no brand still runs
                    // without error, so the method returns true even though nothing changed.
                    comm.ExecuteNonQuery();
                }
            }
            catch
            {
                return false;
            }
            // True here means only that the statement ran. Unlike UpdateUtilFunction, this method
            // does not report whether a row matched.
            return true;
        }

        /// <summary>
        /// Обновление записи семейства ЭБУ
        /// </summary>
        /// <param name="pcm">Запись семейства ЭБУ</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        public bool UpdatePcm(UtilPcm pcm)
        {
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Only the family's Name is updated. BrandId is left as stored, so this call
                    // cannot move a family to another brand.
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = "UPDATE Pcm SET Name = @Name WHERE Id = @Id"
                            };
                    comm.Parameters.AddWithValue("Id", pcm.Id);
                    comm.Parameters.AddWithValue("Name", pcm.Name);
                    connection.Open();
                    // As in UpdateBrand, zero matched rows still leads to true.
                    comm.ExecuteNonQuery();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Получение списка марок UTIL
        /// </summary>
        /// <returns>
        /// Список найденных марок Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        public IEnumerable<UtilBrand> GetBrands()
        {
            // Filled row by row while reading. An exception midway discards the partly filled list
            // and returns null instead. An empty Brand table gives an empty list, not null.
            var brands = new List<UtilBrand>();
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =new SQLiteCommand {Connection = connection};
                    // Sorted by Name so callers receive the brands in alphabetical order without
                    // sorting them again.
                    comm.CommandText = @"SELECT Id, Name
                                            FROM Brand
                                            ORDER BY Name";
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // SQLite INTEGER values are read as boxed Int64, so Id is unboxed as
                            // long and then narrowed to int. Casting the boxed value straight to
                            // int would throw InvalidCastException, and the method would return
                            // null.
                            brands.Add(
                                new UtilBrand
                                {
                                    Id = (int)((long)reader["Id"]),
                                    Name = (string)reader["Name"]
                                }
                                );
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return brands;
        }

        /// <summary>
        /// Получение марки по её идентификатору в базе
        /// </summary>
        /// <param name="id">Идентификатор в базе</param>
        /// <returns>
        /// Марка Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        public UtilBrand GetBrand(int id)
        {
            UtilBrand brand = null;
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm = new SQLiteCommand
                    {
                        Connection = connection,
                        CommandText = @"SELECT Id, Name
                                            FROM Brand
                                            WHERE Id = @Id"
                    };
                    comm.Parameters.AddWithValue("Id", id);
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        // Reads at most one row. An Id with no matching brand leaves brand null,
                        // which looks the same to the caller as a failed query.
                        if(reader.Read())
                        {
                            brand = new UtilBrand
                                        {
                                            Id = (int) ((long) reader["Id"]),
                                            Name = (string) reader["Name"]
                                        };
                        }
                    }
                }
            }
            catch
            {
                // This error path and the not-found path both produce null, so a caller that needs
                // to tell them apart can check BrandExists first.
                return null;
            }
            return brand;
        }

        /// <summary>
        /// Получение списка семейств ЭБУ Util
        /// </summary>
        /// <param name="brandId">Марка</param>
        /// <returns>
        /// Список найденных семейств Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        public IEnumerable<UtilPcm> GetPcms(int brandId)
        {
            var pcms = new List<UtilPcm>();
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Selects only Id and Name. The UtilPcm objects returned by this method
                    // therefore have no Brand filled in, and GetPcm is the method that loads the
                    // brand as well.
                    var comm = new SQLiteCommand
                                   {
                                       Connection = connection,
                                       CommandText = @"SELECT
                                                Id,
                                                Name
                                            FROM Pcm
                                            WHERE BrandId = @BrandId
                                            ORDER By Name"
                                   };
                    // Families are filtered by brand. A brand with no families gives an empty
                    // list, while null is kept for errors.
                    comm.Parameters.AddWithValue("BrandId", brandId);
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pcms.Add(
                                new UtilPcm
                                    {
                                        Id = (int) ((long) reader["Id"]),
                                        Name = (string) reader["Name"]
                                    }
                                );
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return pcms;
        }

        /// <summary>
        /// Получение семейства по его идентификатору в базе
        /// </summary>
        /// <param name="id">Идентификатор в базе</param>
        /// <returns>
        /// Семейство Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        public UtilPcm GetPcm(int id)
        {
            UtilPcm pcm = null;
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Pcm and Brand both have Id and Name columns, so the brand columns are
                    // aliased to BrandId and BrandName to keep the reader lookups below
                    // unambiguous. Because this is an inner join, a family whose BrandId matches
                    // no brand yields no row at all.
                    var comm = new SQLiteCommand
                                   {
                                       Connection = connection,
                                       CommandText = @"SELECT Pcm.Id, Pcm.Name, Brand.Id BrandId, Brand.Name BrandName
                                            FROM Pcm
                                            JOIN Brand ON Brand.Id = Pcm.BrandId
                                            WHERE Pcm.Id = @Id"
                                   };
                    comm.Parameters.AddWithValue("Id", id);
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        // Builds the family together with its brand from the single joined row. If
                        // no row comes back, whether from an unknown Id or a missing brand, pcm
                        // stays null.
                        if(reader.Read())
                        {
                            pcm = new UtilPcm
                                                 {
                                                     Id = (int) ((long) reader["Id"]),
                                                     Name = (string) reader["Name"],
                                                     Brand =
                                                         new UtilBrand
                                                             {
                                                                 Id = (int) ((long) reader["BrandId"]),
                                                                 Name = (string) reader["BrandName"]
                                                             }
                                                 };
                        }
                    }
                }
            }
            catch
            {
                // As in GetBrand, an error and a missing record both end in null.
                return null;
            }
            return pcm;
        }

        /// <summary>
        /// Получение списка утилит семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <returns>
        /// Список найденных утилит семейства ЭБУ
        /// Ничего: Ошибка при запросе
        /// </returns>
        public IEnumerable<UtilPcmFunction> GetUtilPcmFunctions(int pcmId)
        {
            var utilFunctions = new List<UtilPcmFunction>();
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Data and PcmId are not selected, so the returned entries carry only Type,
                    // Name and Description. The binary payload of one function is fetched
                    // separately with GetUtilPcmFunctionData.
                    var comm = new SQLiteCommand
                                   {
                                       Connection = connection,
                                       CommandText = @"SELECT 
                                            	UtilPcmFunction.Type,
                                                UtilPcmFunction.Name,
                                                UtilPcmFunction.Description
                                            FROM UtilPcmFunction
                                            WHERE UtilPcmFunction.PcmId = @PcmId
                                            ORDER BY UtilPcmFunction.Name"
                                   };
                    comm.Parameters.AddWithValue("PcmId", pcmId);
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Type is read as Int64 and cast to the enum. Description is cast to
                            // string, so a column holding DBNull in any row makes the cast throw,
                            // and the whole result becomes null.
                            utilFunctions.Add(
                                new UtilPcmFunction
                                    {
                                        Name = (string)reader["Name"],
                                        Type = (UtilFunctionTypes)((long)reader["Type"]), 
                                        Description = (string)reader["Description"]
                                    }
                                );
                        }
                    }
                }
            }
            catch
            {
                // The list built so far is dropped on any error, so the caller gets either every
                // matching function or null.
                return null;
            }
            return utilFunctions;
        }

        /// <summary>
        /// Проверка существования семейства
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <returns>
        /// Истина: Семейство найдено
        /// Ложь: Семейство не найдено
        /// Ничего: Ошибка при запросе
        /// </returns>
        public bool? PcmExists(int pcmId)
        {
            var result = default(bool);
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"SELECT COUNT(*)
                                            FROM Pcm
                                            WHERE Id = @Id"
                            };
                    comm.Parameters.AddWithValue("Id", pcmId);
                    connection.Open();
                    // Counting rows gives the same result whether zero, one or several families
                    // share the Id. Only "greater than zero" is reported.
                    result = ((long)comm.ExecuteScalar()) > 0;
                }
            }
            catch
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Обновление записи утилиты семейства ЭБУ
        /// </summary>
        /// <param name="functionSettings">Запись утилиты семейства ЭБУ</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        public bool UpdateUtilFunction(FunctionSettings functionSettings)
        {
            var result = false;
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    // Rewrites only Data and Description. Name and the PcmId and Type key are left
                    // unchanged, and every row that matches the key pair is updated.
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"UPDATE UtilPcmFunction
                                            SET
                                                `Data` = @Data, Description = @Description
                                            WHERE PcmId = @PcmId AND Type = @Type"
                            };
                    comm.Parameters.AddWithValue("PcmId", functionSettings.Pcm.Id);
                    comm.Parameters.AddWithValue("Type", (int)functionSettings.Type);
                    comm.Parameters.AddWithValue("Data", functionSettings.Data.ToByteArray());
                    comm.Parameters.AddWithValue("Description", functionSettings.Description);
                    connection.Open();
                    // Unlike UpdateBrand and UpdatePcm, this method succeeds only when at least
                    // one row changed. For example, if no function exists for the given PcmId and
                    // Type, the count is 0 and the result is false, just as it would be on an
                    // error.
                    result = comm.ExecuteNonQuery() > 0;
                }
            }
            catch
            {
                // Exceptions give false as well, which cannot be told apart from the no-match
                // false above.
                return false;
            }
            return result;
        }

        /// <summary>
        /// Проверка существования метода работы с ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <param name="functionId">Ид метода</param>
        /// <returns>
        /// Истина: Метод найден
        /// Ложь: Метод не найден
        /// Ничего: Ошибка при запросе
        /// </returns>
        public bool? UtilFunctionExists(int pcmId, int functionId)
        {
            // This check filters on FunctionId and PcmId instead of Type. It is not part of
            // IDbWorker, so it can only be reached through the DbWorker type itself.
            var result = default(bool);
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm =
                        new SQLiteCommand
                            {
                                Connection = connection,
                                CommandText = @"SELECT COUNT(*)
                                            FROM UtilPcmFunction
                                            WHERE FunctionId = @FunctionId AND PcmId = @PcmId"
                            };
                    comm.Parameters.AddWithValue("PcmId", pcmId);
                    comm.Parameters.AddWithValue("FunctionId", functionId);
                    connection.Open();
                    // Returns true when the count is above zero, false when it is zero, and null
                    // from the catch when the query fails.
                    result = ((long)comm.ExecuteScalar()) > 0;
                }
            }
            catch
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Получение сохраненной информации утилиты семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <param name="type">Тип утилиты</param>
        /// <returns>
        /// Сохраненная информация
        /// Ничего: Ошибка при запросе
        /// </returns>
        public byte[] GetUtilPcmFunctionData(int pcmId, UtilFunctionTypes type)
        {
            // Stays null when no row matches the given PcmId and Type, which the caller sees the
            // same way as a failed query.
            byte[] result = null;
            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    var comm = new SQLiteCommand
                                   {
                                       Connection = connection,
                                       CommandText = @"SELECT 
                                            	`Data`
                                            FROM UtilPcmFunction
                                            WHERE Type = @Type AND PcmId = @PcmId"
                                   };
                    comm.Parameters.AddWithValue("PcmId", pcmId);
                    comm.Parameters.AddWithValue("Type", (int) type);
                    connection.Open();
                    using (var reader = comm.ExecuteReader())
                    {
                        // Only the first matching row is read. If several rows share the pair,
                        // which one comes back depends on SQLite's row order, because the query
                        // has no ORDER BY.
                        if(reader.Read())
                        {
                            // The blob is returned as the byte array that AddUtilFunction or
                            // UpdateUtilFunction stored. A DBNull value makes this cast throw, and
                            // the method then returns null.
                            result = (byte[]) reader["Data"];
                        }
                    }
                }
            }
            catch
            {
                // All errors collapse into null here, matching the other reference-returning
                // queries in this class.
                return null;
            }
            return result;
        }
    }
}
