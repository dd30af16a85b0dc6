/*
 * Shapes for the managerial-skills tests. JHabilidadesGerenciales holds one user's state: the
 * available tests, the finished tests with result image and elapsed time, the current test and the
 * step. A TestDto bundles its questions, options, formulas and answers. Each RespuestaDto pairs a
 * question id with an int value, and CalificacionEvalDto carries such answers for one test of one
 * simulator.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto.HabilidadesGerenciales
{
	public class CalificacionEvalDto
    {
		public int IdSimulator { get; set; }
		public int IdTest { get; set; }
		public UserDto User { get; set; }
		public List<RespuestaDto> ListRespuesta { get; set; }
	}

	public class FormulaDto
	{
		public string Competencia { get; set; }
		public string Formula { get; set; }
		public string Color { get; set; }
		public string ImagenHombre { get; set; }
		public string ImagenMujer { get; set; }
		public string RangoRetro { get; set; }
		public string Impar { get; set; }
	}

	public class GenericDto
	{
		public int Id { get; set; }
		public string Enunciado { get; set; }
		public string Imagen { get; set; }
		public List<OpcionDto> ListSubPregunta { get; set; }
		public string RespuestaCorrecta { get; set; }
	}

	public class JHabilidadesGerenciales
	{
		public string IdUser { get; set; }
		public string IdSeccion { get; set; }
		public string IdSubGrupo { get; set; }
		public int IdSimulador { get; set; }
		public bool Sexo { get; set; }
		public List<TestDto> ListTest { get; set; }
		public List<TestFinalizadoDto> ListTestFinalizado { get; set; }
		public TestFinalizadoDto TestFinalizado { get; set; }
		/// <summary>
		/// Here the motivation data is a list of objects, while TestDto keeps a member of the same
		/// name as a dictionary, so the two do not convert into each other directly.
		/// </summary>
		public List<object> ListMotivacionProfesional { get; set; }
		public TestDto TestUser { get; set; }
		public bool SimulacionPrueba { get; set; }
		public int IdPaso { get; set; }
	}

	public class OpcionDto
	{
		public int Id { get; set; }
		public string Label { get; set; }
		public int Value { get; set; }
	}

	public class ReportDto
	{
		public UserDto Usuario { get; set; }
		public List<TestFinalizadoDto> ListTest { get; set; }
	}

	public class RespuestaDto
	{
		public int IdPregunta { get; set; }
		public int Valor { get; set; }
	}

	public class TestDto
	{
		public int Id { get; set; }
		public int IdPiso { get; set; }
		public string Enunciado { get; set; }
		public int TipoProceso { get; set; }
		public List<GenericDto> ListPregunta { get; set; }
		public List<GenericDto> ListRetroAlimentacion { get; set; }
		public List<RespuestaDto> ListRespuesta { get; set; }
		public List<OpcionDto> ListOpcion { get; set; }
		public List<FormulaDto> ListFormula { get; set; }
		/// <summary>
		/// Keys are objects, so lookup relies on each key's Equals and GetHashCode; a boxed 1 and
		/// the string "1" are therefore different keys.
		/// </summary>
		public Dictionary<object, object> ListMotivacionProfesional  { get; set; }
	}

	public class TestFinalizadoDto
	{
		public int IdTest { get; set; }
		public string ImageRetro { get; set; }
		/// <summary>
		/// Null when no duration is recorded.
		/// </summary>
		public TimeSpan? TiempoTest { get; set; }
	}
}
