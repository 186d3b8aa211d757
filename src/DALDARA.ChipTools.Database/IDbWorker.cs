using System.Collections.Generic;
using DALDARA.Data.Entities.Utils.FunctionSettings;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;

namespace DALDARA.ChipTools.Database
{
    /// <summary>
    /// Contract of the local tool store. Writers return false on any failure. Lookups return null
    /// on failure, and for single items also when nothing is found. Existence checks return null
    /// when the query itself fails.
    /// </summary>
    public interface IDbWorker
    {
        /// <summary>
        /// Добавление марки
        /// </summary>
        /// <param name="brand">Сущность</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        bool AddBrand(UtilBrand brand);

        /// <summary>
        /// Добавление семейства ЭБУ
        /// </summary>
        /// <param name="pcm">Сущность</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        bool AddPcm(UtilPcm pcm);

        /// <summary>
        /// Добавление утилиты семейства ЭБУ
        /// </summary>
        /// <param name="functionSettings">Сущность</param>
        /// <param name="id">Параметр сохраняет добавленный идент сущности</param>  
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns> 
        bool AddUtilFunction(FunctionSettings functionSettings, out int id);

        /// <summary>
        /// Получение списка марок UTIL
        /// </summary>
        /// <returns>
        /// Список найденных марок Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        IEnumerable<UtilBrand> GetBrands();

        /// <summary>
        /// Получение марки по её идентификатору в базе
        /// </summary>
        /// <param name="id">Идентификатор в базе</param>
        /// <returns>
        /// Марка Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        UtilBrand GetBrand(int id);

        /// <summary>
        /// Получение списка семейств ЭБУ Util
        /// </summary>
        /// <param name="brandId">Марка</param>
        /// <returns>
        /// Список найденных семейств Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        IEnumerable<UtilPcm> GetPcms(int brandId);

        /// <summary>
        /// Получение семейства по его идентификатору в базе
        /// </summary>
        /// <param name="id">Идентификатор в базе</param>
        /// <returns>
        /// Семейство Util
        /// Ничего: Ошибка при запросе
        /// </returns>
        UtilPcm GetPcm(int id);

        /// <summary>
        /// Получение списка утилит семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <returns>
        /// Список найденных утилит семейства ЭБУ
        /// Ничего: Ошибка при запросе
        /// </returns>
        IEnumerable<UtilPcmFunction> GetUtilPcmFunctions(int pcmId);

        /// <summary>
        /// Получение сохраненной информации утилиты семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <param name="utilFunctionType">Тип утилиты</param>
        /// <returns>
        /// Сохраненная информация
        /// Ничего: Ошибка при запросе
        /// </returns>
        byte[] GetUtilPcmFunctionData(int pcmId, UtilFunctionTypes utilFunctionType);

        /// <summary>
        /// Проверка существования марки
        /// </summary>
        /// <param name="brandId">Ид марки</param>
        /// <returns>
        /// Истина: Марка найдена
        /// Ложь: Марка не найдена
        /// Ничего: Ошибка при запросе
        /// </returns>
        bool? BrandExists(int brandId);

        /// <summary>
        /// Проверка существования семейства
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <returns>
        /// Истина: Семейство найдено
        /// Ложь: Семейство не найдено
        /// Ничего: Ошибка при запросе
        /// </returns>
        bool? PcmExists(int pcmId);

        /// <summary>
        /// Проверка существования утилиты семейства ЭБУ
        /// </summary>
        /// <param name="pcmId">Ид семейства</param>
        /// <param name="utilFunctionType">Тип утилиты</param>
        /// <returns>
        /// Истина: Утилита найдена
        /// Ложь: Утилита не найдена
        /// Ничего: Ошибка при запросе
        /// </returns>
        bool? UtilPcmFunctionExists(int pcmId, UtilFunctionTypes utilFunctionType);

        /// <summary>
        /// Обновление записи марки
        /// </summary>
        /// <param name="brand">Марка</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        bool UpdateBrand(UtilBrand brand);

        /// <summary>
        /// Обновление записи семейства ЭБУ
        /// </summary>
        /// <param name="pcm">Запись семейства ЭБУ</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        bool UpdatePcm(UtilPcm pcm);

        /// <summary>
        /// Обновление записи утилиты семейства ЭБУ
        /// </summary>
        /// <param name="functionSettings">Запись утилиты семейства ЭБУ</param>
        /// <returns>
        /// Истина: Операция завершилась успешно
        /// Ложь: Ошибка операции
        /// </returns>
        bool UpdateUtilFunction(FunctionSettings functionSettings);
    }
}
