/*
 * Writes one order and its parts into the TEMP_EC_ tables of an Oracle database, and checks or
 * changes what is already stored there. Each method reads the "connectionString" setting, opens
 * its own connection, runs one parameterized statement and disposes the connection. Calls
 * therefore share no connection or transaction, and a failure midway leaves the rows from earlier
 * calls in place. Header, items, customer, delivery address, transaction and shipping rows are
 * written by separate calls tied together by the order code. Every one of those inserts except the
 * header's skips a row that is already present. The Oracle-writing methods report failure as
 * false, while the two existence checks let exceptions through.
 */
using IntegracaoMoovinV2.Interfaces;
using IntegracaoMoovinV2.Models;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Linq;
namespace IntegracaoMoovinV2.Contexts
{
    public class OrderContext : IObject<OrderList>
    {

        /// <summary>
        /// Only SaveStatus uses this; every other method opens its own OracleConnection instead.
        /// </summary>
        protected readonly DbContext<OrderList> _context = new DbContext<OrderList>();

        /// <summary>
        /// Inserts the order header row with no existence guard, so calling it twice for one order
        /// attempts a second row; OrderExists is the check this class offers for that. Any
        /// exception is swallowed and returned as false with nothing logged. This includes an empty
        /// Payments or Shippings list failing at index 0.
        /// </summary>
        public bool SaveOrderInDatabase(Order order)
        {
            try
            {
                // This command leaves BindByName unset, so the driver binds by position. The Add
                // calls below must follow the placeholder order in VALUES exactly, and a new
                // column needs its parameter inserted at the matching position.
                string sql = @"INSERT INTO TEMP_EC_PEDIDOS (
                    CODIGO_PEDIDO, DATA, DATA_ULTIMA_ATUALIZACAO, 
                    CODIGO_FORMA_PAGAMENTO, NOME_FORMA_PAGAMENTO,
                    LOJA_VENDA, NOME_LOJA_PAGAMENTO, CODIGO_STATUS_PEDIDO,
                    DES_LOJA_STATUS_PEDIDO, DES_CLI_STATUS_PEDIDO,
                    STATUS_TRANSACAO, PAGAMENTO_EFETUADO, PARCELAS, 
                    VALOR_ACRESCIMO, VALOR_PARCIAL, VALOR_TOTAL,
                    VALOR_FRETE, VALOR_PRESENTE, VALOR_TAXA_GATEWAY, 
                    FORM_PAG_SIS_PAG, DESCONTO_BONUS, 
                    DESCONTO_PONTOS, DESCONTO_VLR_COMPRA, 
                    DESCONTO_NUM_PEDIDOS, DESCONTO_CUPOM, 
                    CLEARSALE_SCORE, CODIGO_CUPOM_DESCONTO, 
                    DESCONTO_TOTAL, CLIENTE_IP, QTD_ITENS, 
                    SEPARADO_POR_USUARIO, DATA_SEPARADO, 
                    NAVEGADOR, NAVEGADOR_VERSAO, SISTEMA_OPERACIONAL, 
                    MOBILE, MEIO_AMBIENTE, PAGAMENTO_VENC_BOLETO, IMPORTADO,
                    CAMPANHA_ID, CAMPANHA_IDENT, PAGAMENTO_IDENTIFICADOR, 
                    CODIGO_REVENDEDOR, PEDIDO_TROCA, 
                    NUMERO_PEDIDO_TROCA, NOME_LOJA) VALUES (
                    :codigo_pedido, :data, :data_ultima_atualizacao,
                    :codigo_forma_pagamento, :nome_forma_pagamento, 
                    :loja_venda, :nome_loja_pagamento, :codigo_status_pedido, 
                    :des_loja_status_pedido, :des_cli_status_pedido,
                    :status_transacao, :pagamento_efetuado, :parcelas,
                    :valor_acrescimo, :valor_parcial, :valor_total, 
                    :valor_frete, :valor_presente, :valor_taxa_gateway,
                    :form_pag_sis_pag, :desconto_bonus, :desconto_pontos, 
                    :desconto_vlr_compra, :desconto_num_pedidos, 
                    :desconto_cupom, :clearsale_score, :codigo_cupom_desconto,
                    :desconto_total, :cliente_ip, :qtd_itens,
                    :separado_por_usuario, :data_separado, :navegador,
                    :navegador_versao, :sistema_operacional, :mobile,
                    :meio_ambiente, :pagamento_venc_boleto, :importado,
                    :campanha_id, :campanha_ident, :pagamento_identificador,
                    :codigo_revendedor, :pedido_troca, 
                    :numero_pedido_troca, :nome_loja)";

                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.Parameters.Add("codigo_pedido", order.Id);                        
                        // Both dates are converted to DateTime and sent as day/month/year text
                        // rather than as date values, which drops the time of day.
                        command.Parameters.Add("data", Convert.ToDateTime(order.CreatedAt).ToString("dd/MM/yyyy"));
                        command.Parameters.Add("data_ultima_atualizacao", Convert.ToDateTime(order.updatedAt).ToString("dd/MM/yyyy"));
                        // Payment fields come only from the first element of Payments, and
                        // shipping fields only from the first element of Shippings. Any further
                        // payments or shippings on the order do not reach this row.
                        command.Parameters.Add("codigo_forma_pagamento", order.Payments[0].Method.Id);
                        command.Parameters.Add("nome_forma_pagamento", order.Payments[0].Method.Type);
                        command.Parameters.Add("loja_venda", null);
                        command.Parameters.Add("nome_loja_pagamento", "LOJA VIRTUAL");
                        command.Parameters.Add("codigo_status_pedido", null);
                        command.Parameters.Add("des_loja_status_pedido", order.Status);
                        command.Parameters.Add("des_cli_status_pedido", order.Status);
                        command.Parameters.Add("status_transacao", null);
                        // "S" when the first shipping is marked Processed, otherwise "N".
                        command.Parameters.Add("pagamento_efetuado", order.Shippings[0].Processed ? "S" : "N");
                        command.Parameters.Add("parcelas", order.Payments[0].Method.Installments);
                        command.Parameters.Add("valor_acrescimo", order.Amounts.Additional);
                        command.Parameters.Add("valor_parcial", order.Amounts.SubTotal);
                        command.Parameters.Add("valor_total", order.Amounts.Total);
                        command.Parameters.Add("valor_frete", order.Shippings[0].PricePaid);
                        command.Parameters.Add("valor_presente", null);
                        command.Parameters.Add("valor_taxa_gateway", null);
                        command.Parameters.Add("form_pag_sis_pag", order.Payments[0].Method.Source.Name);
                        command.Parameters.Add("desconto_bonus", null);
                        command.Parameters.Add("desconto_pontos", null);
                        command.Parameters.Add("desconto_vlr_compra", null);
                        command.Parameters.Add("desconto_num_pedidos", null);
                        command.Parameters.Add("desconto_cupom", null);
                        command.Parameters.Add("clearsale_score", null);
                        command.Parameters.Add("codigo_cupom_desconto", null);
                        command.Parameters.Add("desconto_total", order.Amounts.Discounts);
                        command.Parameters.Add("cliente_ip", null);
                        // Total units in the first shipping: items with quantities 2 and 3 give 5,
                        // and an empty item list gives 0.
                        command.Parameters.Add("qtd_itens", order.Shippings[0].ShippingItems.Select(x => x.Quantity).Sum());
                        command.Parameters.Add("separado_por_usuario", null);
                        command.Parameters.Add("data_separado", null);
                        command.Parameters.Add("navegador", null);
                        command.Parameters.Add("navegador_versao", null);
                        command.Parameters.Add("sistema_operacional", null);
                        command.Parameters.Add("mobile", null);
                        command.Parameters.Add("meio_ambiente", null);
                        command.Parameters.Add("pagamento_venc_boleto", null);
                        command.Parameters.Add("importado", null);
                        command.Parameters.Add("campanha_id", null);
                        command.Parameters.Add("campanha_ident", null);
                        command.Parameters.Add("pagamento_identificador", null);
                        command.Parameters.Add("codigo_revendedor", null);
                        command.Parameters.Add("pedido_troca", null);
                        command.Parameters.Add("numero_pedido_troca", null);
                        command.Parameters.Add("nome_loja", null);
                        command.ExecuteNonQuery();
                    }
                }
                // True only means ExecuteNonQuery finished without throwing; the affected row
                // count is not checked.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Inserts one item row keyed by the order code and the variation SKU. Because of the NOT
        /// EXISTS guard, a repeated call for the same pair inserts nothing yet still returns true.
        /// Exceptions, such as a null specifications list, come back as false without logging.
        /// </summary>
        public bool SaveItemsDatabase(OrderItem orderItem, string codigoPedido)
        {
            // The INSERT names no columns, so the selected values fill temp_ec_itens in table
            // column order. Adding, removing or moving a placeholder shifts every later value into
            // a different column.
            string sql = @"INSERT INTO temp_ec_itens 
                                            SELECT 
                                            :codigo, 
                                            :produtoCodigo,
                                            :produtoCodigoCor,
                                            :produtoCodigoTamanho, 
                                            :qtd, 
                                            :cor,
                                            :tamanho,
                                            :nomeLoja,
                                            :codLoja,
                                            :valor,
                                            :valorPago,
                                            :prazoEntregaExtra,
                                            :nfeNcm,
                                            :nfeOrigem,
                                            :peso, 
                                            :presente,
                                            :preVenda,
                                            :personalizacao,
                                            :dataEnvioPreVenda, 
                                            :descricao, 
                                            :idMarketplaceItem, 
                                            :codigoPedido
                                            FROM DUAL 
                                            WHERE NOT EXISTS 
                                            (SELECT CODIGO FROM temp_ec_itens WHERE CODIGO_PEDIDO = :codigoPedido AND CODIGO = :codigo)";
            try
            {
                // Takes the first specification whose attribute label is exactly "Cor", and below
                // "Tamanho". When none matches the result is null, and the ?.Value further down
                // sends null for that column.
                var colorAttribute = orderItem.specifications.Where(x => x.attribute.label == "Cor").FirstOrDefault();
                var sizeAttribute = orderItem.specifications.Where(x => x.attribute.label == "Tamanho").FirstOrDefault();

                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        // Binding by name lets the single codigo and codigoPedido parameters fill
                        // both their SELECT and NOT EXISTS occurrences. With positional binding,
                        // each occurrence would need its own parameter in order.
                        command.BindByName = true;
                        command.Parameters.Add("codigo", orderItem.VariationSku);
                        command.Parameters.Add("produtoCodigo", orderItem.Id);
                        command.Parameters.Add("produtoCodigoCor", null);
                        command.Parameters.Add("produtoCodigoTamanho", null);
                        command.Parameters.Add("qtd", orderItem.Quantity);
                        command.Parameters.Add("cor", colorAttribute?.Value);
                        command.Parameters.Add("tamanho", sizeAttribute?.Value);
                        command.Parameters.Add("nomeLoja", null);
                        command.Parameters.Add("codLoja", null);
                        command.Parameters.Add("valor", orderItem.Price);
                        command.Parameters.Add("valorPago", orderItem.PricePaid);
                        command.Parameters.Add("prazoEntregaExtra", null);
                        command.Parameters.Add("nfeNcm", null);
                        command.Parameters.Add("nfeOrigem", null);
                        command.Parameters.Add("peso", null);
                        command.Parameters.Add("presente", null);
                        command.Parameters.Add("preVenda", null);
                        command.Parameters.Add("personalizacao", null);
                        command.Parameters.Add("dataEnvioPreVenda", null);
                        command.Parameters.Add("descricao", null);
                        command.Parameters.Add("idMarketplaceItem", null);
                        command.Parameters.Add("codigoPedido", codigoPedido);
                        command.ExecuteNonQuery();
                    }

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// Inserts the customer row for one order. The guard matches on both customer id and order
        /// code, so the same customer under a different order code gets its own row. Failures are
        /// logged with message and stack trace and returned as false.
        /// </summary>
        public bool SaveCustomer(Customer customer, string codigoPedido)
        {
            // Like the item insert, no column list is given, so the placeholder sequence is the
            // column mapping for TEMP_EC_CLIENTE.
            string sql = @"INSERT INTO TEMP_EC_CLIENTE SELECT 
                                       :codigo, :nome, :telefoneResidencial, :telefoneCelular, 
                                       :telefoneComercial, :cpfCnpj, :inscricaoEstadual, :email, :dataNascimento, :codigoPedido 
                                       FROM DUAL 
                                       WHERE NOT EXISTS 
                                       (SELECT CODIGO FROM temp_ec_cliente WHERE CODIGO_PEDIDO = :codigoPedido AND CODIGO = :codigo)";
            try
            {
                // string.Equals here is an ordinal, case-sensitive match on "INDIVIDUAL", and any
                // other Type counts as not individual. A null Type throws and ends in the catch.
                bool isIndividual = customer.Type.Equals("INDIVIDUAL");
                string conn = AppSettings.GetValue("connectionString");

                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.BindByName = true;
                        command.Parameters.Add("codigo", customer.Id);
                        command.Parameters.Add("nome", customer.Name);
                        command.Parameters.Add("telefoneResidencial", null);
                        // The single phone number goes into the mobile column for individuals and
                        // into the business column otherwise; the home phone column is always
                        // null.
                        command.Parameters.Add("telefoneCelular", isIndividual ? customer.Phone : null);
                        command.Parameters.Add("telefoneComercial", isIndividual ? null : customer.Phone);
                        command.Parameters.Add("cpfCnpj", customer.Document);
                        command.Parameters.Add("inscricaoEstadual", null);
                        command.Parameters.Add("email", customer.Email);
                        command.Parameters.Add("dataNascimento", null);
                        command.Parameters.Add("codigoPedido", codigoPedido);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Logs the message and stack trace before turning the failure into false.
                Log.WriteLog("Erro ao salvar os dados do cliente. Erro: " + e.Message + " - " + e.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Returns true when temp_ec_cliente holds a row for this customer under the given order.
        /// The CASE WHEN EXISTS query always yields exactly one row, 'S' or 'N', so the loop reads
        /// one value. With the default null orderId, the comparison codigo_pedido = NULL is never
        /// true in SQL, so the result is false.
        /// </summary>
        public bool CustomerExists(string customerId, string orderId = null)
        {
            bool exist = false;
            string sql = @"select case 
                            when exists 
                            (select 1 from temp_ec_cliente  
                            where codigo  = :codigo and codigo_pedido = :codigoPedido) 
                            then 'S' else 'N' end as rec_exists from dual";
            try
            {
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.Parameters.Add("codigo", customerId);
                        // No BindByName here, so binding is positional: codigo must be added
                        // before codigoPedido to match their order in the query.
                        command.Parameters.Add("codigoPedido", orderId);
                        OracleDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            if (reader[0].ToString().Equals("S"))
                            {
                                exist = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace. Unlike the Save methods, a database
                // error here reaches the caller instead of becoming a return value.
                throw;
            }
            return exist;
        }

        /// <summary>
        /// Inserts the delivery address once per order code; a later call for the same order leaves
        /// the first address unchanged and still returns true. Name, document, email and phone come
        /// from order.Customer, and the rest from ShippingAddress. A null Customer or
        /// ShippingAddress throws inside the try and returns false after logging the message and
        /// e.Source.
        /// </summary>
        public bool SaveCustomerAddress(Order order)
        {
            string sql = @"INSERT INTO TEMP_EC_DADOS_ENTREGA
                             SELECT 
                             :nome, :rg, :endereco, :numero, :complemento,
                             :instrucoes, :bairro, :cep, :cidade, :estado, 
                             :email, :telefoneResidencial, :telefoneCelular, 
                             :telefoneComercial, :codigoPedido
                             FROM DUAL 
                             WHERE NOT EXISTS
                             (SELECT CODIGO_PEDIDO FROM temp_ec_dados_entrega WHERE CODIGO_PEDIDO =:codigoPedido)";
            try
            {
                bool isIndividual = order.Customer.Type.Equals("INDIVIDUAL");
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.BindByName = true;
                        command.Parameters.Add("nome", order.Customer.Name);
                        // The customer's Document value is stored in the rg column.
                        command.Parameters.Add("rg", order.Customer.Document);
                        command.Parameters.Add("endereco", order.ShippingAddress.Street);
                        command.Parameters.Add("numero", order.ShippingAddress.Number);
                        command.Parameters.Add("complemento", order.ShippingAddress.Complement);
                        command.Parameters.Add("instrucoes", null);
                        command.Parameters.Add("bairro", order.ShippingAddress.District);
                        command.Parameters.Add("cep", order.ShippingAddress.ZipCode);
                        command.Parameters.Add("cidade", order.ShippingAddress.City);
                        command.Parameters.Add("estado", order.ShippingAddress.State);
                        command.Parameters.Add("email", order.Customer.Email);
                        command.Parameters.Add("telefoneResidencial", null);
                        // Same phone split as SaveCustomer, driven by the same Type check.
                        command.Parameters.Add("telefoneCelular", isIndividual ? order.Customer.Phone : null);
                        command.Parameters.Add("telefoneComercial", isIndividual ? null : order.Customer.Phone);
                        command.Parameters.Add("codigoPedido", order.Id);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Erro ao salvar o endereço do cliente: " + e.Message + " - " + e.Source);
                return false;
            }

        }

        /// <summary>
        /// Writes one transaction row per order code from the first payment and the order total.
        /// Every gateway, authorization and payment-date column is sent as null. A repeat call for
        /// the same order inserts nothing and still returns true.
        /// </summary>
        public bool SaveOrderTransaction(Order order)
        {
            // No column list, so the placeholder sequence decides which TEMP_EC_TRANSACAO column
            // each value lands in.
            string sql = @"INSERT INTO TEMP_EC_TRANSACAO
                              SELECT 
                              :DATA, :CODFORMAPAGAMENTO, 
                              :FORMAPAGAMENTO, :PARCELAS, :GATEWAY,:VALORTOTAL, :VENCIMENTOBOLETO, 
                              :MENSAGEMRETORNO, :CODIGORETORNO, :NUMAUTORIZACAO, :NUMTRANSACAO, 
                              :IDENT, :ADQUIRENTE, :NUMCOMPVENDA, :DATAPAGAMENTO,  :DATAAPROVACAO, 
                              :IDENTIFICADORCONTA, :NOMECONTA, :CODIGOPEDIDO 
                              FROM DUAL 
                              WHERE NOT EXISTS 
                              (SELECT CODIGO_PEDIDO FROM temp_ec_transacao WHERE CODIGO_PEDIDO = :codigoPedido)";
            try
            {
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.BindByName = true;
                        // Formatted the same way as the header's data column, as day/month/year
                        // text without time.
                        command.Parameters.Add("data", Convert.ToDateTime(order.CreatedAt).ToString("dd/MM/yyyy"));
                        command.Parameters.Add("codFormaPagamento", order.Payments[0].Method.Id);
                        command.Parameters.Add("formaPagamento", order.Payments[0].Method.Type);
                        command.Parameters.Add("parcelas", order.Payments[0].Method.Installments);
                        command.Parameters.Add("gateway", null);
                        command.Parameters.Add("valorTotal", order.Amounts.Total);
                        command.Parameters.Add("vencimentoBoleto", null);
                        command.Parameters.Add("mensagemRetorno", null);
                        command.Parameters.Add("codigoRetorno", null);
                        command.Parameters.Add("numAutorizacao", null);
                        command.Parameters.Add("numTransacao", null);
                        command.Parameters.Add("ident", null);
                        command.Parameters.Add("adquirente", null);
                        command.Parameters.Add("numCompVenda", null);
                        command.Parameters.Add("dataPagamento", null);
                        command.Parameters.Add("dataAprovacao", null);
                        command.Parameters.Add("identificadorConta", null);
                        command.Parameters.Add("nomeConta", null);
                        command.Parameters.Add("codigoPedido", order.Id);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Erro ao salvar os dados de transação do pedido : " + e.Message + " - " + e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Writes one transport row per order code from the shipping the caller passes in, so only
        /// the first shipping stored for an order is kept. A null Method or Tracking throws inside
        /// the try, and the error is logged and returned as false.
        /// </summary>
        public bool SaveShippingInfo(Shippings shipping, string codigoPedido)
        {
            string sql = @"INSERT INTO TEMP_EC_DADOS_TRANSPORTE 
                            SELECT 
                            :modalidade, :codigoRastreio, :valorTransporte, 
                            :prazoEntrega, :codigoTransportadora, :tipo, :dataPostagem,
                            :dataEntrega, :codigoPedido 
                            FROM DUAL 
                            WHERE NOT EXISTS
                            (SELECT CODIGO_PEDIDO FROM temp_ec_dados_transporte WHERE CODIGO_PEDIDO = :codigoPedido)";
            try
            {
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.BindByName = true;
                        command.Parameters.Add("modalidade", shipping.Method.CarrierName);
                        command.Parameters.Add("codigoRastreio", shipping.Tracking.Code);
                        command.Parameters.Add("valorTransporte", shipping.PricePaid);
                        command.Parameters.Add("prazoEntrega", shipping.Method.DeliveryTime);
                        command.Parameters.Add("codigoTransportadora", null);
                        command.Parameters.Add("tipo", shipping.Method.Name);
                        // PostDate and DeliveryDate are passed as they are, unlike the formatted
                        // text dates in SaveOrderInDatabase.
                        command.Parameters.Add("dataPostagem", shipping.PostDate);
                        command.Parameters.Add("dataEntrega", shipping.DeliveryDate);
                        command.Parameters.Add("codigoPedido", codigoPedido);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Erro ao salvar os dados de tranporte do pedido: " + e.Message + " - " + e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Same one-row 'S'/'N' query as CustomerExists, run against temp_ec_pedidos. A null code
        /// never matches and returns false, and errors are rethrown to the caller.
        /// </summary>
        public bool OrderExists(string codigoPedido)
        {
            bool exist = false;
            string sql = @"select case 
                            when exists 
                            (select 1 from temp_ec_pedidos 
                            where codigo_pedido  = :codigoPedido) 
                            then 'S' else 'N' end as rec_exists from dual";
            try
            {
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.Parameters.Add("codigoPedido", codigoPedido);
                        OracleDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            if (reader[0].ToString().Equals("S"))
                            {
                                exist = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return exist;
        }

        /// <summary>
        /// Writes the same status text into both status description columns of the order's header
        /// row. If no row has that code, nothing changes and the method still returns true.
        /// Exceptions become false without logging.
        /// </summary>
        public bool UpdateOrder(string status, string codPedido)
        {
            // STATUS and STATUS2 carry one value twice because binding is positional here. Each
            // placeholder occurrence needs its own parameter, added in the order the placeholders
            // appear.
            string sql = @"UPDATE TEMP_EC_PEDIDOS SET DES_LOJA_STATUS_PEDIDO = :STATUS,  
                           DES_CLI_STATUS_PEDIDO = :STATUS2 WHERE CODIGO_PEDIDO = :CODPEDIDO";
            try
            {
                string conn = AppSettings.GetValue("connectionString");
                using (OracleConnection dbconn = new OracleConnection(conn))
                {
                    dbconn.Open();
                    using (OracleCommand command = new OracleCommand(sql, dbconn))
                    {
                        command.Parameters.Add("status", status);
                        command.Parameters.Add("status2", status);
                        command.Parameters.Add("codPedido", codPedido);
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Passes id and status, with the fixed category "PEDIDO", to AddRowSincronizacaoMoovin and
        /// returns its result; PriceContext does the same with "PRECO".
        /// </summary>
        public bool SaveStatus(long id, string status)
        {
            return _context.AddRowSincronizacaoMoovin(id, status, "PEDIDO");
        }
    }
}
