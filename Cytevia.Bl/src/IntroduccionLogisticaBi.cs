/*
 * Keeps a logistics-introduction simulation's per-user data in step with the simulator's shared
 * resource data, and gives each user a main product and a set of cities. Product and cities come
 * from a same-subgroup peer who already has them, or else are drawn at random. The random path
 * also fills missing opening and unit costs on each chosen city. The result is saved back to the
 * user's record.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Linq;
using Cytevia.Dto.IntroduccionLogistica;
using System.Collections.Generic;

namespace Cytevia.Bl
{
    public class IntroduccionLogisticaBI : IIntroduccionLogisticaBI
    {
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly JugadaDal _jugadaDal = new JugadaDal();
        /// <summary>
        /// Replaces the user's copies of products, cities and distances with the simulator's stored
        /// ones, and saves only when something was replaced.
        /// </summary>
        public void CheckResourceDataStillTheSame(IntroduccionLogisticaDto simulationData, DatosUserDto dataUser)
        {
            var resourceData = Util.GetObjectFromJson<IntroduccionLogisticaDto>(_genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData).ResourceData;
            bool shouldUpdateDatabase = false;
            // The object casts make each test compare references, not contents.
            if ((object)simulationData.ResourceData.Products != (object)resourceData.Products)
            {
                simulationData.ResourceData.Products = resourceData.Products;
                shouldUpdateDatabase = true;
            }
            if ((object)simulationData.ResourceData.Cities != (object)resourceData.Cities)
            {
                simulationData.ResourceData.Cities = resourceData.Cities;
                shouldUpdateDatabase = true;
            }
            if ((object)simulationData.ResourceData.DistanceBetweenCities != (object)resourceData.DistanceBetweenCities)
            {
                simulationData.ResourceData.DistanceBetweenCities = resourceData.DistanceBetweenCities;
                shouldUpdateDatabase = true;
            }
            if (shouldUpdateDatabase)
            {
                dataUser.DatosVarsJson = Util.GetJsonFromObject(simulationData);
                _genericDal.UpdateUser(dataUser);
            }
        }

        /// <summary>
        /// Always saves and returns simulationData, whichever path set the product and cities.
        /// </summary>
        public IntroduccionLogisticaDto AssignProductAndCities(IntroduccionLogisticaDto simulationData, DatosUserDto dataUser, int rolId)
        {           
            // Candidates are users of the same Grupo and SubGrupo, and the current student is
            // skipped.
            var usersList = _usuarioAdo.SelectListUserByGrupo(dataUser.Grupo).Where(x => x.SubGrupo == dataUser.SubGrupo).ToList();
            foreach (var item in usersList)
            {
                if (item.Id != dataUser.IdentAlumno)
                {
                    var teacherData = _genericDal.ExistUser(dataUser.SimuladorId, item.Id, dataUser.Grupo, false);
                    // The first peer whose saved JSON is non-empty and has a MainProduct supplies
                    // both product and cities, so the group shares one setup.
                    if (!string.IsNullOrEmpty(teacherData.DatosVarsJson) && Util.GetObjectFromJson<IntroduccionLogisticaDto>(teacherData.DatosVarsJson).MainProduct != null)
                    {
                        var teacherGeneralData = Util.GetObjectFromJson<IntroduccionLogisticaDto>(teacherData.DatosVarsJson);
                        simulationData.MainProduct = teacherGeneralData.MainProduct;
                        simulationData.Cities = teacherGeneralData.Cities;
                        break;
                    }
                }
            }
            if (simulationData.MainProduct == null)
            {
                Random rand = new Random();
                // Random.Next excludes its upper bound, so the index runs from 0 to Count - 1.
                simulationData.MainProduct = simulationData.ResourceData.Products[rand.Next(0, simulationData.ResourceData.Products.Count)];
                var citiesData = simulationData.ResourceData.Cities.ToList();
                simulationData.Cities = new List<CityDto>();
                Random rand2 = new Random();
                // Draws 8 cities from a working copy of the candidates. A clash with an already
                // chosen city undoes the step through i-- and draws again.
                for (int i = 0; i < 8; i++)
                {
                    var randCityPosition = rand.Next(0, citiesData.Count);
                    bool wasFound = false;
                    foreach (var item in simulationData.Cities)
                    {
                        // A draw is rejected when any chosen city's CitiesThatCantBeTogether entry
                        // lists the drawn city's name.
                        if (simulationData.ResourceData.CitiesThatCantBeTogether.ContainsKey(item.CityName) && simulationData.ResourceData.CitiesThatCantBeTogether[item.CityName].ContainsKey(citiesData[randCityPosition].CityName))
                        {
                            wasFound = true;
                            i--;
                            break;
                        }
                    }                    
                    if (!wasFound)
                    {
                        AssignUnitCostAndOpenningCost(ref citiesData, rand2, randCityPosition, simulationData);                        
                        simulationData.Cities.Add(citiesData[randCityPosition]); 
                        // Removing the drawn city from the copy stops it from being picked twice.
                        citiesData.RemoveAt(randCityPosition);
                    }
                }           
            }
            dataUser.DatosVarsJson = Util.GetJsonFromObject(simulationData);
            _genericDal.UpdateUser(dataUser);

            return simulationData;
        }

        /// <summary>
        /// Fills only costs still at 0, so values already set are kept.
        /// </summary>
        private void AssignUnitCostAndOpenningCost(ref List<CityDto> cities, Random rand, int randomPosition, IntroduccionLogisticaDto simulationData)
        {
            if(cities[randomPosition].CostoApertura == 0)
            {
                var minDistance = 0;
                var maxDistance = 0;
                foreach (var item in simulationData.ResourceData.DistanceBetweenCities[cities[randomPosition].CityName])
                {
                    if (item.Value > maxDistance)
                    {
                        maxDistance = item.Value;
                    }
                    // A 0 in minDistance means nothing has been recorded yet, so the first value
                    // is always taken.
                    if (minDistance == 0 || item.Value < minDistance)
                    {
                        minDistance = item.Value;
                    }
                }
                // For distances 120, 45 and 300, min is 45 and max is 300. Next(45, 300) returns
                // 45 to 299, so the opening cost is between 450 and 2990.
                cities[randomPosition].CostoApertura = rand.Next(minDistance, maxDistance) * 10;
            }
            if(cities[randomPosition].CostoUnitarioProducto == 0)
            {
                // The unit price is at least MinPrice and below MaxPrice.
                cities[randomPosition].CostoUnitarioProducto = rand.Next(simulationData.MainProduct.MinPrice, simulationData.MainProduct.MaxPrice);
            }
        }
    }
}
